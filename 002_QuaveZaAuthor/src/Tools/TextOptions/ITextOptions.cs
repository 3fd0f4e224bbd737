/*
 * Declares a read-write settings contract that joins two enum types from the tag namespaces with
 * an enum-typed source, a string value, an integer order and a flag. It holds no logic, so
 * implementers own storage and any checks.
 */
using QuaveZa.Agent.Projects.PageTags;
using QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Author.Tools.TextOptions
{
    public interface ITextOptions
    {
        QuaveZa.Agent.Projects.PageTags.PageTag.EffectTypes Transition
        {
            get;
            set;
        }

        EffectSpeeds.Values TransitionSpeed
        {
            get;
            set;
        }

        TextTag.DataSources DataSource
        {
            get;
            set;
        }

        /// <summary>
        /// The contract sets no null rule, so TextValue may be null.
        /// </summary>
        string TextValue
        {
            get;
            set;
        }

        int StaggerOrder
        {
            get;
            set;
        }

        bool ExitPageWhenEmpty
        {
            get;
            set;
        }
    }
}
