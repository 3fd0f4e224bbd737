/*
 * Lets code on any thread read or change Windows Forms controls without touching them from a
 * thread that does not own them. Each public static method checks InvokeRequired on the control it
 * was given. When that is true, the method wraps itself in the private delegate of the same name
 * and calls Control.Invoke, which runs the same method again on the control's owning thread. There
 * InvokeRequired is false, so the property or call is applied directly. Invoke blocks the caller
 * until the UI thread has finished, so a setter has taken effect, and a getter holds the value, by
 * the time it returns. Exceptions go to Utilities.CaptureException with a method tag, and getters
 * then return a fixed fallback instead of throwing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace QuaveZa.Agent.Utilities
{
    /// <summary>
    /// Holds no fields, only static methods and nested delegate types, so calls from several
    /// threads share nothing here beyond the controls they pass in.
    /// </summary>
    public class Threading
    {
        #region Delegates
        /// <summary>
        /// Each delegate mirrors the signature of the public method with the same name, ref
        /// parameter included, so that method can build a delegate pointing at itself and pass it
        /// to Control.Invoke. Changing a method's parameters means changing its delegate too, or
        /// the delegate construction will not compile.
        /// </summary>
        private delegate void Control_Refresh_Delegate(ref Control ctl);
        private delegate void Control_SetEnabled_Delegate(ref Control ctl, bool bEnabled);
        private delegate void Control_SetVisible_Delegate(ref Control ctl, bool bVisible);
        private delegate void ComboBox_Items_Add_Delegate(ref ComboBox cmb, object obj);
        private delegate void ComboBox_Items_Clear_Delegate(ref ComboBox cmb);
        /// <summary>
        /// Delegates with a return type let Invoke hand the nested call's result back to the
        /// calling thread as an object, which the getters then cast to their own return type.
        /// </summary>
        private delegate object ComboBox_GetSelectedItem_Delegate(ref ComboBox cmb);
        private delegate void ComboBox_SetSelectedItem_Delegate(ref ComboBox cmb, object obj);
        private delegate void Form_Close_Delegate(ref Form frm);
        private delegate void Form_SetLocation_Delegate(ref Form frm, int iX, int iY);
        private delegate void Form_SetSize_Delegate(ref Form frm, int iWidth, int iHeight);
        private delegate void Form_SetText_Delegate(ref Form frm, string str);
        private delegate void Form_Show_Delegate(ref Form frm, IWin32Window frmParent);
        private delegate void Label_SetText_Delegate(ref Label lbl, string strText);
        private delegate ListView.ListViewItemCollection ListView_Items_Delegate(ref ListView lst);
        private delegate void ListView_Items_Add_Delegate(ref ListView lst, ListViewItem lsi);
        private delegate void ListView_Items_Clear_Delegate(ref ListView lst);
        private delegate void NumericUpDown_SetValue_Delegate(ref NumericUpDown spn, decimal decValue);
        private delegate IntPtr Panel_GetHandle_Delegate(ref Panel pnl);
        private delegate int Panel_GetHeight_Delegate(ref Panel pnl);
        private delegate System.Drawing.Size Panel_GetSize_Delegate(ref Panel pnl);
        private delegate int Panel_GetWidth_Delegate(ref Panel pnl);
        private delegate void Panel_SetLeft_Delegate(ref Panel pnl, int iX);
        private delegate void Panel_SetTop_Delegate(ref Panel pnl, int iY);
        private delegate int PictureBox_GetHeight_Delegate(ref PictureBox pic);
        private delegate System.Drawing.Point PictureBox_GetLocation_Delegate(ref PictureBox pic);
        private delegate System.Drawing.Size PictureBox_GetSize_Delegate(ref PictureBox pic);
        private delegate int PictureBox_GetWidth_Delegate(ref PictureBox pic);
        private delegate void PictureBox_SetHeight_Delegate(ref PictureBox pic, int iHeight);
        private delegate void PictureBox_SetImage_Delegate(ref PictureBox pic, System.Drawing.Image img);
        private delegate void PictureBox_SetLocation_Delegate(ref PictureBox pic, System.Drawing.Point pt);
        private delegate void PictureBox_SetPadding_Delegate(ref PictureBox pic, Padding pd);
        private delegate void PictureBox_SetSize_Delegate(ref PictureBox pic, System.Drawing.Size sz);
        private delegate void PictureBox_SetVisible_Delegate(ref PictureBox pic, bool bVisible);
        private delegate void PictureBox_SetWidth_Delegate(ref PictureBox pic, int iWidth);
        private delegate void ProgressBar_SetMaximum_Delegate(ref ProgressBar pgb, int iMaximum);
        private delegate void ProgressBar_SetMinimum_Delegate(ref ProgressBar pgb, int iMinimum);
        private delegate void ProgressBar_SetValue_Delegate(ref ProgressBar pgb, int iValue);
        private delegate void TextBox_AppendText_Delegate(ref TextBox txt, string strText);
        private delegate void TextBox_Clear_Delegate(ref TextBox txt);
        private delegate void TextBox_SetText_Delegate(ref TextBox txt, string strText);
        #endregion

        /// <summary>
        /// Refresh invalidates the control and its children and forces a synchronous repaint,
        /// instead of waiting for the message loop to reach a queued paint.
        /// </summary>
        public static void Control_Refresh(ref Control ctl)
        {
            Control_Refresh_Delegate oDelegate = null;

            try
            {
                // InvokeRequired is true when the calling thread is not the one that created the
                // control's handle. If neither the control nor any parent has a handle yet, it
                // reports false, and the direct branch then runs on the calling thread.
                if (ctl.InvokeRequired)
                {
                    oDelegate = new Control_Refresh_Delegate(Threading.Control_Refresh);
                    // Invoke runs the delegate on the owning thread and waits for it to finish,
                    // passing the listed values as the delegate's arguments. The nested call sees
                    // InvokeRequired as false and reaches Refresh, so the method recurses exactly
                    // one level.
                    ctl.Invoke(oDelegate, ctl);
                }
                else
                {
                    ctl.Refresh();
                }
            }
            catch (Exception ex)
            {
                // Catches failures on whichever thread runs this call, such as a
                // NullReferenceException for a null control or an error thrown by Invoke itself.
                // The nested call on the UI thread has its own catch, so its errors are captured
                // there and do not come back to this thread.
                Utilities.CaptureException(ex, "Threading::Control_Refresh()-1");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// A child control only counts as enabled while its parent is enabled too, so disabling a
        /// container also blocks input to everything inside it.
        /// </summary>
        public static void Control_SetEnabled(ref Control ctl, bool bEnabled)
        {
            Control_SetEnabled_Delegate oDelegate = null;

            try
            {
                if (ctl.InvokeRequired)
                {
                    oDelegate = new Control_SetEnabled_Delegate(Threading.Control_SetEnabled);
                    ctl.Invoke(oDelegate, ctl, bEnabled);
                }
                else
                {
                    ctl.Enabled = bEnabled;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::Control_SetEnabled()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Setting false hides the control and its children. Setting true only puts it on screen if
        /// its parent is visible as well.
        /// </summary>
        public static void Control_SetVisible(ref Control ctl, bool bVisible)
        {
            Control_SetVisible_Delegate oDelegate = null;

            try
            {
                if (ctl.InvokeRequired)
                {
                    oDelegate = new Control_SetVisible_Delegate(Threading.Control_SetVisible);
                    ctl.Invoke(oDelegate, ctl, bVisible);
                }
                else
                {
                    ctl.Visible = bVisible;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::Control_SetVisible()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// ComboBox.Items.Add rejects null with an ArgumentNullException, which ends in the catch
        /// below rather than reaching the caller. The list shows each item's ToString text unless a
        /// DisplayMember is set.
        /// </summary>
        public static void ComboBox_Items_Add(ref ComboBox cmb, object obj)
        {
            ComboBox_Items_Add_Delegate oDelegate = null;

            try
            {
                if (cmb.InvokeRequired)
                {
                    oDelegate = new ComboBox_Items_Add_Delegate(Threading.ComboBox_Items_Add);
                    cmb.Invoke(oDelegate, cmb, obj);
                }
                else
                {
                    cmb.Items.Add(obj);
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::ComboBox_Items_Add()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Removing every entry also leaves nothing selected, so ComboBox_GetSelectedItem returns
        /// null afterwards.
        /// </summary>
        public static void ComboBox_Items_Clear(ref ComboBox cmb)
        {
            ComboBox_Items_Clear_Delegate oDelegate = null;

            try
            {
                if (cmb.InvokeRequired)
                {
                    oDelegate = new ComboBox_Items_Clear_Delegate(Threading.ComboBox_Items_Clear);
                    cmb.Invoke(oDelegate, cmb);
                }
                else
                {
                    cmb.Items.Clear();
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::ComboBox_Items_Clear()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Returns the selected entry as it is stored in Items, or null when nothing is selected.
        /// Null is also returned when the call fails, so callers cannot tell those two cases apart
        /// from the result alone.
        /// </summary>
        public static object ComboBox_GetSelectedItem(ref ComboBox cmb)
        {
            ComboBox_GetSelectedItem_Delegate oDelegate = null;

            try
            {
                if (cmb.InvokeRequired)
                {
                    oDelegate = new ComboBox_GetSelectedItem_Delegate(Threading.ComboBox_GetSelectedItem);

                    // Invoke returns the nested call's result as object, which already matches
                    // this method's return type, so no cast is needed.
                    return cmb.Invoke(oDelegate, cmb);
                }
                else
                {
                    return cmb.SelectedItem;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::ComboBox_GetSelectedItem()");

                return null;
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// The object should be one already held in Items for the selection to land on an existing
        /// entry.
        /// </summary>
        public static void ComboBox_SetSelectedItem(ref ComboBox cmb, object obj)
        {
            ComboBox_SetSelectedItem_Delegate oDelegate = null;

            try
            {
                if (cmb.InvokeRequired)
                {
                    oDelegate = new ComboBox_SetSelectedItem_Delegate(Threading.ComboBox_SetSelectedItem);
                    cmb.Invoke(oDelegate, cmb, obj);
                }
                else
                {
                    cmb.SelectedItem = obj;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::ComboBox_SetSelectedItem()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Close raises the form's FormClosing and FormClosed events on its own thread. A
        /// FormClosing handler that cancels leaves the form open, and this method returns nothing
        /// either way.
        /// </summary>
        public static void Form_Close(ref Form frm)
        {
            Form_Close_Delegate oDelegate = null;

            try
            {
                if (frm.InvokeRequired)
                {
                    oDelegate = new Form_Close_Delegate(Threading.Form_Close);
                    frm.Invoke(oDelegate, frm);
                }
                else
                {
                    frm.Close();
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::Form_Close()");
            }
            finally
            {
                oDelegate = null;
            }
        }
        
        /// <summary>
        /// Moves the form in two separate steps, Left then Top. For example, going from (0,0) to
        /// (200,150) passes through (200,0), and the form's move events fire once for each
        /// assignment.
        /// </summary>
        public static void Form_SetLocation(ref Form frm, int iX, int iY)
        {
            Form_SetLocation_Delegate oDelegate = null;

            try
            {
                if (frm.InvokeRequired)
                {
                    oDelegate = new Form_SetLocation_Delegate(Threading.Form_SetLocation);
                    frm.Invoke(oDelegate, frm, iX, iY);
                }
                else
                {
                    // Left is assigned first, so any LocationChanged handler runs between the two
                    // assignments and sees the new X with the old Y.
                    frm.Left = iX;
                    frm.Top = iY;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::Form_SetLocation()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Uses the same two-step pattern for size, Width then Height, so going from 800x600 to
        /// 1024x768 passes through 1024x600. The form clamps values that fall outside its
        /// MinimumSize or a nonzero MaximumSize.
        /// </summary>
        public static void Form_SetSize(ref Form frm, int iWidth, int iHeight)
        {
            Form_SetSize_Delegate oDelegate = null;

            try
            {
                if (frm.InvokeRequired)
                {
                    oDelegate = new Form_SetSize_Delegate(Threading.Form_SetSize);
                    frm.Invoke(oDelegate, frm, iWidth, iHeight);
                }
                else
                {
                    frm.Width = iWidth;
                    frm.Height = iHeight;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::Form_SetSize()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Sets the caption shown in the form's title bar.
        /// </summary>
        public static void Form_SetText(ref Form frm, string str)
        {
            Form_SetText_Delegate oDelegate = null;

            try
            {
                if (frm.InvokeRequired)
                {
                    oDelegate = new Form_SetText_Delegate(Threading.Form_SetText);
                    frm.Invoke(oDelegate, frm, str);
                }
                else
                {
                    frm.Text = str;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::Form_SetText()");
            }
            finally
            {
                oDelegate = null;
            }
        }
        
        /// <summary>
        /// Shows the form modelessly with frmParent as its owner, so it stays above that owner and
        /// is minimized and closed along with it. Show returns at once and does not wait for the
        /// form to close.
        /// </summary>
        public static void Form_Show(ref Form frm, IWin32Window frmParent)
        {
            Form_Show_Delegate oDelegate = null;

            try
            {
                if (frm.InvokeRequired)
                {
                    oDelegate = new Form_Show_Delegate(Threading.Form_Show);
                    frm.Invoke(oDelegate, frm, frmParent);
                }
                else
                {
                    frm.Show(frmParent);
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::Form_Show()");
            }
            finally
            {
                oDelegate = null;
            }
        }

       /// <summary>
       /// Replaces the label's text. With AutoSize on, the label resizes to fit the new text.
       /// </summary>
       public static void Label_SetText(ref Label lbl, string strText)
        {
            Label_SetText_Delegate oDelegate = null;

            try
            {
                if (lbl.InvokeRequired)
                {
                    oDelegate = new Label_SetText_Delegate(Threading.Label_SetText);
                    lbl.Invoke(oDelegate, lbl, strText);
                }
                else
                {
                    lbl.Text = strText;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::Label_SetText()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Hands back the ListView's live item collection, not a snapshot, so later changes made on
        /// the UI thread show through it. On failure it returns null, so callers must check the
        /// result before using it.
        /// </summary>
        public static ListView.ListViewItemCollection ListView_Items(ref ListView lst)
        {
            ListView_Items_Delegate oDelegate = null;

            try
            {
                if (lst.InvokeRequired)
                {
                    oDelegate = new ListView_Items_Delegate(Threading.ListView_Items);
                    // The nested call returns either the collection or null, and null casts to any
                    // reference type, so this cast cannot fail.
                    return (ListView.ListViewItemCollection)lst.Invoke(oDelegate, lst);
                }
                else
                {
                    return lst.Items;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::ListView_Items()");

                return null;
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// A ListViewItem can belong to only one ListView at a time. Adding one that is still
        /// attached elsewhere throws an ArgumentException, which is captured below instead of
        /// adding the row.
        /// </summary>
        public static void ListView_Items_Add(ref ListView lst, ListViewItem lsi)
        {
            ListView_Items_Add_Delegate oDelegate = null;

            try
            {
                if (lst.InvokeRequired)
                {
                    oDelegate = new ListView_Items_Add_Delegate(Threading.ListView_Items_Add);
                    lst.Invoke(oDelegate, lst, lsi);
                }
                else
                {
                    lst.Items.Add(lsi);
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::ListView_Items_Add()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Items.Clear removes only the rows and keeps the column headers, unlike ListView.Clear,
        /// which would remove the columns as well.
        /// </summary>
        public static void ListView_Items_Clear(ref ListView lst)
        {
            ListView_Items_Clear_Delegate oDelegate = null;

            try
            {
                if (lst.InvokeRequired)
                {
                    oDelegate = new ListView_Items_Clear_Delegate(Threading.ListView_Items_Clear);
                    lst.Invoke(oDelegate, lst);
                }
                else
                {
                    lst.Items.Clear();
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::ListView_Items_Clear()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// NumericUpDown.Value must lie between the control's Minimum and Maximum. With a range of
        /// 0 to 100, passing 150 throws an ArgumentOutOfRangeException, which is captured, and the
        /// displayed value stays as it was.
        /// </summary>
        public static void NumericUpDown_SetValue(ref NumericUpDown spn, decimal decValue)
        {
            NumericUpDown_SetValue_Delegate oDelegate = null;

            try
            {
                if (spn.InvokeRequired)
                {
                    oDelegate = new NumericUpDown_SetValue_Delegate(Threading.NumericUpDown_SetValue);
                    spn.Invoke(oDelegate, spn, decValue);
                }
                else
                {
                    spn.Value = decValue;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::NumericUpDown_SetValue()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Reading Handle on the owning thread creates the native window if it does not exist yet.
        /// Reading it from another thread would be a cross-thread control access, so the read is
        /// marshaled like the others. On failure the method returns IntPtr.Zero.
        /// </summary>
        public static IntPtr Panel_GetHandle(ref Panel pnl)
        {
            Panel_GetHandle_Delegate oDelegate = null;

            try
            {
                if (pnl.InvokeRequired)
                {
                    oDelegate = new Panel_GetHandle_Delegate(Threading.Panel_GetHandle);

                    // The nested call returns an IntPtr in every case, either the handle or
                    // IntPtr.Zero, so unboxing here cannot fail on type.
                    return (IntPtr)pnl.Invoke(oDelegate, pnl);
                }
                else
                {
                    return pnl.Handle;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::Panel_GetHandle()");

                return IntPtr.Zero;
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Returns -1 on failure, so callers can tell a failed read apart from a panel whose height
        /// really is 0.
        /// </summary>
        public static int Panel_GetHeight(ref Panel pnl)
        {
            Panel_GetHeight_Delegate oDelegate = null;

            try
            {
                if (pnl.InvokeRequired)
                {
                    oDelegate = new Panel_GetHeight_Delegate(Threading.Panel_GetHeight);

                    // The (int) unboxing works because the nested call returns an int in every
                    // case, the -1 fallback included.
                    return (int)pnl.Invoke(oDelegate, pnl);
                }
                else
                {
                    return pnl.Height;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::Panel_GetHeight()");

                return -1;
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Returns Size.Empty (0 by 0) on failure. A panel that really is zero-sized returns the
        /// same value, which is why this differs from the -1 fallback of Panel_GetHeight and
        /// Panel_GetWidth.
        /// </summary>
        public static System.Drawing.Size Panel_GetSize(ref Panel pnl)
        {
            Panel_GetSize_Delegate oDelegate = null;

            try
            {
                if (pnl.InvokeRequired)
                {
                    oDelegate = new Panel_GetSize_Delegate(Threading.Panel_GetSize);

                    return (System.Drawing.Size)pnl.Invoke(oDelegate, pnl);
                }
                else
                {
                    return pnl.Size;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::Panel_GetSize()");

                return System.Drawing.Size.Empty;
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Width counterpart of Panel_GetHeight, with the same -1 fallback and the same unboxing
        /// rule.
        /// </summary>
        public static int Panel_GetWidth(ref Panel pnl)
        {
            Panel_GetWidth_Delegate oDelegate = null;

            try
            {
                if (pnl.InvokeRequired)
                {
                    oDelegate = new Panel_GetWidth_Delegate(Threading.Panel_GetWidth);

                    return (int)pnl.Invoke(oDelegate, pnl);
                }
                else
                {
                    return pnl.Width;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::Panel_GetWidth()");

                return -1;
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Left is measured from the left edge of the parent's client area, so iX = 0 puts the
        /// panel flush against that edge. Top, width and height stay unchanged.
        /// </summary>
        public static void Panel_SetLeft(ref Panel pnl, int iX)
        {
            Panel_SetLeft_Delegate oDelegate = null;

            try
            {
                if (pnl.InvokeRequired)
                {
                    oDelegate = new Panel_SetLeft_Delegate(Threading.Panel_SetLeft);
                    pnl.Invoke(oDelegate, pnl, iX);
                }
                else
                {
                    pnl.Left = iX;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::Panel_SetLeft()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Top is the vertical offset from the parent's client area. Calling this together with
        /// Panel_SetLeft moves the panel twice, once per axis.
        /// </summary>
        public static void Panel_SetTop(ref Panel pnl, int iY)
        {
            Panel_SetTop_Delegate oDelegate = null;

            try
            {
                if (pnl.InvokeRequired)
                {
                    oDelegate = new Panel_SetTop_Delegate(Threading.Panel_SetTop);
                    pnl.Invoke(oDelegate, pnl, iY);
                }
                else
                {
                    pnl.Top = iY;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::Panel_SetTop()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Returns the picture box height, or -1 on failure, following the same pattern as
        /// Panel_GetHeight.
        /// </summary>
        public static int PictureBox_GetHeight(ref PictureBox pic)
        {
            PictureBox_GetHeight_Delegate oDelegate = null;

            try
            {
                if (pic.InvokeRequired)
                {
                    oDelegate = new PictureBox_GetHeight_Delegate(Threading.PictureBox_GetHeight);

                    return (int)pic.Invoke(oDelegate, pic);
                }
                else
                {
                    return pic.Height;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::PictureBox_GetHeight()");

                return -1;
            }
            finally
            {
                oDelegate = null;
            }
        }
        
        /// <summary>
        /// Returns the location in the parent's coordinates, or Point.Empty (0,0) on failure. A
        /// control sitting at its parent's top-left corner returns that same point.
        /// </summary>
        public static System.Drawing.Point PictureBox_GetLocation(ref PictureBox pic)
        {
            PictureBox_GetLocation_Delegate oDelegate = null;

            try
            {
                if (pic.InvokeRequired)
                {
                    oDelegate = new PictureBox_GetLocation_Delegate(Threading.PictureBox_GetLocation);

                    return (System.Drawing.Point)pic.Invoke(oDelegate, pic);
                }
                else
                {
                    return pic.Location;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::PictureBox_GetLocation()");

                return System.Drawing.Point.Empty;
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Returns the width and height in one read, or Size.Empty on failure, which cannot be told
        /// apart from a zero-sized box.
        /// </summary>
        public static System.Drawing.Size PictureBox_GetSize(ref PictureBox pic)
        {
            PictureBox_GetSize_Delegate oDelegate = null;

            try
            {
                if (pic.InvokeRequired)
                {
                    oDelegate = new PictureBox_GetSize_Delegate(Threading.PictureBox_GetSize);

                    return (System.Drawing.Size)pic.Invoke(oDelegate, pic);
                }
                else
                {
                    return pic.Size;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::PictureBox_GetSize()");

                return System.Drawing.Size.Empty;
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Returns the width, or -1 on failure, mirroring PictureBox_GetHeight.
        /// </summary>
        public static int PictureBox_GetWidth(ref PictureBox pic)
        {
            PictureBox_GetWidth_Delegate oDelegate = null;

            try
            {
                if (pic.InvokeRequired)
                {
                    oDelegate = new PictureBox_GetWidth_Delegate(Threading.PictureBox_GetWidth);

                    return (int)pic.Invoke(oDelegate, pic);
                }
                else
                {
                    return pic.Width;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::PictureBox_GetWidth()");

                return -1;
            }
            finally
            {
                oDelegate = null;
            }
        }
        
        /// <summary>
        /// Changes only the height; the width and location are left as they were.
        /// </summary>
        public static void PictureBox_SetHeight(ref PictureBox pic, int iHeight)
        {
            PictureBox_SetHeight_Delegate oDelegate = null;

            try
            {
                if (pic.InvokeRequired)
                {
                    oDelegate = new PictureBox_SetHeight_Delegate(Threading.PictureBox_SetHeight);
                    pic.Invoke(oDelegate, pic, iHeight);
                }
                else
                {
                    pic.Height = iHeight;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::PictureBox_SetHeight()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// The image is assigned by reference. The PictureBox does not dispose the image it
        /// replaces, so the caller keeps ownership of both images and must not dispose the new one
        /// while it is shown. Passing null clears the picture.
        /// </summary>
        public static void PictureBox_SetImage(ref PictureBox pic, System.Drawing.Image img)
        {
            PictureBox_SetImage_Delegate oDelegate = null;

            try
            {
                if (pic.InvokeRequired)
                {
                    oDelegate = new PictureBox_SetImage_Delegate(Threading.PictureBox_SetImage);
                    pic.Invoke(oDelegate, pic, img);
                }
                else
                {
                    pic.Image = img;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::PictureBox_SetImage()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Moves X and Y in a single assignment, unlike the separate Panel_SetLeft and Panel_SetTop
        /// calls, so there is no halfway position.
        /// </summary>
        public static void PictureBox_SetLocation(ref PictureBox pic, System.Drawing.Point pt)
        {
            PictureBox_SetLocation_Delegate oDelegate = null;

            try
            {
                if (pic.InvokeRequired)
                {
                    oDelegate = new PictureBox_SetLocation_Delegate(Threading.PictureBox_SetLocation);
                    pic.Invoke(oDelegate, pic, pt);
                }
                else
                {
                    pic.Location = pt;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::PictureBox_SetLocation()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Padding shrinks the area inside the box where the image is laid out. For example, 5
        /// pixels on every side of a 100x100 box leaves 90x90 for the image.
        /// </summary>
        public static void PictureBox_SetPadding(ref PictureBox pic, Padding pd)
        {
            PictureBox_SetPadding_Delegate oDelegate = null;

            try
            {
                if (pic.InvokeRequired)
                {
                    oDelegate = new PictureBox_SetPadding_Delegate(Threading.PictureBox_SetPadding);
                    pic.Invoke(oDelegate, pic, pd);
                }
                else
                {
                    pic.Padding = pd;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::PictureBox_SetPadding()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Sets width and height in one assignment, so there is no intermediate size as there is
        /// with the Form_SetSize pattern.
        /// </summary>
        public static void PictureBox_SetSize(ref PictureBox pic, System.Drawing.Size sz)
        {
            PictureBox_SetSize_Delegate oDelegate = null;

            try
            {
                if (pic.InvokeRequired)
                {
                    oDelegate = new PictureBox_SetSize_Delegate(Threading.PictureBox_SetSize);
                    pic.Invoke(oDelegate, pic, sz);
                }
                else
                {
                    pic.Size = sz;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::PictureBox_SetSize()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Shows or hides only the picture box. As with Control_SetVisible, a true value has no
        /// effect on screen while the parent is hidden.
        /// </summary>
        public static void PictureBox_SetVisible(ref PictureBox pic, bool bVisible)
        {
            PictureBox_SetVisible_Delegate oDelegate = null;

            try
            {
                if (pic.InvokeRequired)
                {
                    oDelegate = new PictureBox_SetVisible_Delegate(Threading.PictureBox_SetVisible);
                    pic.Invoke(oDelegate, pic, bVisible);
                }
                else
                {
                    pic.Visible = bVisible;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::PictureBox_SetVisible()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Changes only the width; the height and location are left as they were.
        /// </summary>
        public static void PictureBox_SetWidth(ref PictureBox pic, int iWidth)
        {
            PictureBox_SetWidth_Delegate oDelegate = null;

            try
            {
                if (pic.InvokeRequired)
                {
                    oDelegate = new PictureBox_SetWidth_Delegate(Threading.PictureBox_SetWidth);
                    pic.Invoke(oDelegate, pic, iWidth);
                }
                else
                {
                    pic.Width = iWidth;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::PictureBox_SetWidth()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// A negative maximum throws an ArgumentOutOfRangeException, which is captured. Set Minimum
        /// and Maximum before Value so that the new value falls inside the range.
        /// </summary>
        public static void ProgressBar_SetMaximum(ref ProgressBar pgb, int iMaximum)
        {
            ProgressBar_SetMaximum_Delegate oDelegate = null;

            try
            {
                if (pgb.InvokeRequired)
                {
                    oDelegate = new ProgressBar_SetMaximum_Delegate(Threading.ProgressBar_SetMaximum);
                    pgb.Invoke(oDelegate, pgb, iMaximum);
                }
                else
                {
                    pgb.Maximum = iMaximum;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::ProgressBar_SetMaximum()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// A negative minimum throws an ArgumentOutOfRangeException, which is captured and leaves
        /// the bar's range unchanged.
        /// </summary>
        public static void ProgressBar_SetMinimum(ref ProgressBar pgb, int iMinimum)
        {
            ProgressBar_SetMinimum_Delegate oDelegate = null;

            try
            {
                if (pgb.InvokeRequired)
                {
                    oDelegate = new ProgressBar_SetMinimum_Delegate(Threading.ProgressBar_SetMinimum);
                    pgb.Invoke(oDelegate, pgb, iMinimum);
                }
                else
                {
                    pgb.Minimum = iMinimum;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::ProgressBar_SetMinimum()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Value must lie between Minimum and Maximum. With a range of 0 to 100, 100 fills the bar,
        /// while 101 throws an ArgumentOutOfRangeException that is captured and leaves the bar
        /// unchanged. So raising Maximum from 100 to 200 and then setting 150 succeeds, but the
        /// reverse order fails on the value.
        /// </summary>
        public static void ProgressBar_SetValue(ref ProgressBar pgb, int iValue)
        {
            ProgressBar_SetValue_Delegate oDelegate = null;

            try
            {
                if (pgb.InvokeRequired)
                {
                    oDelegate = new ProgressBar_SetValue_Delegate(Threading.ProgressBar_SetValue);
                    pgb.Invoke(oDelegate, pgb, iValue);
                }
                else
                {
                    pgb.Value = iValue;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::ProgressBar_SetValue()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// AppendText adds to the end without replacing the existing text and moves the caret
        /// there, scrolling a multiline box so the new text is in view.
        /// </summary>
        public static void TextBox_AppendText(ref TextBox txt, string strText)
        {
            TextBox_AppendText_Delegate oDelegate = null;

            try
            {
                if (txt.InvokeRequired)
                {
                    oDelegate = new TextBox_AppendText_Delegate(Threading.TextBox_AppendText);
                    txt.Invoke(oDelegate, txt, strText);
                }
                else
                {
                    txt.AppendText(strText);
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::TextBox_AppendText()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Empties the box, which raises TextChanged on the UI thread if there was text before.
        /// </summary>
        public static void TextBox_Clear(ref TextBox txt)
        {
            TextBox_Clear_Delegate oDelegate = null;

            try
            {
                if (txt.InvokeRequired)
                {
                    oDelegate = new TextBox_Clear_Delegate(Threading.TextBox_Clear);
                    txt.Invoke(oDelegate, txt);
                }
                else
                {
                    txt.Clear();
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::TextBox_Clear()");
            }
            finally
            {
                oDelegate = null;
            }
        }

        /// <summary>
        /// Replaces the whole content in one assignment. TextChanged fires on the UI thread when
        /// the new text differs from the old.
        /// </summary>
        public static void TextBox_SetText(ref TextBox txt, string strText)
        {
            TextBox_SetText_Delegate oDelegate = null;

            try
            {
                if (txt.InvokeRequired)
                {
                    oDelegate = new TextBox_SetText_Delegate(Threading.TextBox_SetText);
                    txt.Invoke(oDelegate, txt, strText);
                }
                else
                {
                    txt.Text = strText;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Threading::TextBox_SetText()");
            }
            finally
            {
                oDelegate = null;
            }
        }
    }
}
