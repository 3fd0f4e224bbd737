using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using Buffer = Microsoft.DirectX.DirectSound.Buffer;
using agent = QuaveZa.Agent.Projects.PageTags;
using agent_page = QuaveZa.Agent.Projects.Page;

namespace QuaveZa.Author.Documents.Tags
{
    // NOTE:  This class is unique in a lot of ways.
    // This is an acoustic preview, so it has no build graphics function and no Refresh functions for graphics.
    // Sizing is not a factor - unlike other tags, changing the width and height will not affect the design grid in any way.
    // Fonts do not exist - they have no use for this.
    internal sealed class AudioTag : PageTag
    {

        #region Getters

        internal override string HelpFile { get { return "Audio_Options"; } }
        /// <summary>
        /// Only position is editable; width and height are fixed by the constructor and are not
        /// offered to the user.
        /// </summary>
        internal override Boolean SupportsBoundsHeight { get { return false; } }
        internal override Boolean SupportsBoundsWidth { get { return false; } }
        internal override Boolean SupportsBoundsX { get { return true; } }
        internal override Boolean SupportsBoundsY { get { return true; } }
        public agent.AudioTag AgentTag { get { return (agent.AudioTag)m_tagAgent; } }
        internal override Boolean SupportsFontBold { get { return false; } }
        internal override Boolean SupportsFontEdgeColor { get { return false; } }
        internal override Boolean SupportsFontEdgeOffset { get { return false; } }
        internal override Boolean SupportsFontFaceColor { get { return false; } }
        internal override Boolean SupportsFontFaceName { get { return false; } }
        internal override Boolean SupportsFontItalic { get { return false; } }
        internal override Boolean SupportsFontSize { get { return false; } }
        internal override Boolean SupportsFontHorizontalAlign { get { return false; } }
        internal override Boolean SupportsFontVerticalAlign { get { return false; } }
        internal override Boolean IsTrayIcon { get { return true; } }
        internal override Boolean RebuildTexturesOnResize { get { return false; } }
        internal override Boolean SupportsAcousticPreview { get { return true; } }
        internal override Boolean SupportsGraphicPreview { get { return false; } }

        #endregion

        #region Members

        // We need a counter to track how often this file has looped.
        private Int32 m_iLooped = 0;
        /// <summary>
        /// Starts true so the first Render call after construction begins playback.
        /// </summary>
        private Boolean m_bRestartAudio = true;

        // A representation of our Audio file, just for the user
        private Size m_szBodyRepresentation = Size.Empty;

        // Our DirectSound buffer
        private Buffer m_buf;

        #endregion

        #region Constructors

        public AudioTag(Microsoft.DirectX.Direct3D.Device devGraphics, Microsoft.DirectX.DirectSound.Device devAudio, Page pg, agent.PageTag tagSource)
            : base(devGraphics, devAudio, pg, tagSource)
        {
            try
            {
                // By default, this tag is an icon in the corner of your screen.  It's not a thing, it just represents a thing.
                AgentTag.BoundsX = 50;
                AgentTag.BoundsY = 50;
                AgentTag.BoundsWidth = 200;
                AgentTag.BoundsHeight = 100;

                Restart();
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "AudioTag::AudioTag()");
            }
        }

        #endregion

        #region Disposal

        // Stop and release the sound buffer before the base disposal runs.
        public override void Dispose()
        {
            try
            {
                // The buffer is stopped before disposal so sound does not keep playing from a
                // released buffer.
                if (m_buf != null)
                {
                    lock (Page.RenderLock)
                    {
                        m_buf.Stop();
                        m_buf.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "AudioTag::Dispose()");
            }
            finally
            {
                // The base disposal runs in finally, so it still happens if stopping or releasing
                // the buffer throws.
                base.Dispose();
            }
        }

        #endregion Disposal



        #region Build-Related
        protected override void BuildAudio()
        {
            Buffer bufNew = null;
            Buffer bufOld = null;
            String strFile = null;

            try
            {
                // Only build the audio file if there is an audio device
                if (Page.AudioDevice == null)
                {
                    // This return happens before the regenerating flag is set, yet the finally
                    // block still clears the flags and calls Restart.
                    return;
                }

                m_bRegeneratingAudio = true;

                // If the method is off, don't bother building all this junk.
                if (AgentTag.AudioEnabledState == agent.AudioTag.AudioEnabledStates.Disabled)
                {
                    // A clip loaded before is released, so the Restart below has nothing to play.
                    lock (Page.RenderLock)
                    {
                        bufOld = m_buf;
                        m_buf = null;
                    }
                    return;
                }

                // We'll need the full path at some point
                strFile = Page.Project.AudioDirectory + System.IO.Path.DirectorySeparatorChar + AgentTag.AudioFile;

                // If they don't attach a .wav file, don't try to load it
                if (AgentTag.AudioFile.Length > 0 && strFile.Contains(".wav"))
                {
                    // Load the buffer, switch references, and destroy the old buffer
                    lock (Page.RenderLock)
                    {
                        bufNew = new Buffer(strFile, Page.AudioDevice);
                        // The old buffer is captured inside the lock, so Render and Update never
                        // reach a buffer that is being disposed.
                        bufOld = m_buf;
                        m_buf = bufNew;
                    }
                }
                
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "AudioTag::BuildAudio()");
            }
            finally
            {
                if (bufOld != null)
                {
                    lock (Page.RenderLock)
                    {
                        bufOld.Dispose();
                    }
                }
                m_bRegeneratingAudio = false;
                m_bRegenerateAudio = false;
                // Every build path ends in Restart, which resets the loop count and queues
                // playback from the start.
                Restart();

                bufNew = null;
                bufOld = null;
                strFile = null;
            }
        }

        protected override void BuildGraphics()
        {
            // Intentionally blank
        }

        #endregion Build-Related



        #region Refresh-Graphics
        // No graphics, really.  See BuildGraphics().
        #endregion Refresh-Graphics



        #region Run-Time
        internal override void Render()
        {
            try
            {
                // If there's not audio device to play on, don't even try to run.
                if (Page.AudioDevice == null)
                {
                    return;
                }

                // If the clip is set to restart, do it now.
                if (m_bRestartAudio)
                {
                    // If somehow we don't have a buffer, make one
                    if (m_buf == null)
                    {
                        // Asks for a rebuild and returns. m_bRestartAudio stays true, so playback
                        // starts on a later frame once the buffer exists.
                        RequestAudioRegeneration();
                        return;
                    }

                    lock (Page.RenderLock)
                    {
                        m_buf.Stop();
                       // The clip is rewound before Play, because Play resumes from the current
                       // position after Stop.
                       m_buf.SetCurrentPosition(0);
                       m_buf.Play(0, BufferPlayFlags.Default);
                    }
                    // Cleared only after Play succeeds. If Play throws, the restart is attempted
                    // again on the next frame.
                    m_bRestartAudio = false;
                }

                // Do nothing, actually.  That will all be done in the Update() method.
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "AudioTag::Render()");
            }
            finally
            {
                base.Render();
            }
        }

        internal override void Restart()
        {
            try
            {
                m_bRestartAudio = true;
                // The loop count is reset so a restarted preview gets its full number of counted
                // repeats.
                m_iLooped = 0;

                base.Restart();

                m_bPreviewFinished = false;
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "AudioTag::Restart()");
            }
        }

        internal override void Update(Double dMilliElapsed)
        {
            try
            {
                base.Update(dMilliElapsed);

                // If the buffer isn't initialized, Update can't do anything else about the buffer
                if (m_buf == null)
                {
                    return;
                }

                // If the clip isn't playing and it's not scheduled to restart, then it must have finished, thus it's time to restart.
                if (!m_buf.Status.Playing && !m_bRestartAudio)
                {
                    m_iLooped++;

                    // The clip is replayed in LoopForever style, and in SpecificCount style while
                    // m_iLooped <= LoopCount: with LoopCount 2 it plays 3 times, the first play
                    // plus 2 repeats. NeverLoop plays it once.
                    if (AgentTag.LoopStyle == QuaveZa.Agent.Projects.PageTags.AudioTag.LoopStyles.LoopForever || AgentTag.LoopStyle == QuaveZa.Agent.Projects.PageTags.AudioTag.LoopStyles.SpecificCount && m_iLooped <= AgentTag.LoopCount)
                    {
                        m_bRestartAudio = true;
                    }
                }



            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "AudioTag::Update()");
            }
        }

        #endregion Run-Time
    }
}
