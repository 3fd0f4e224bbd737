using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using QuaveZa.Agent.Projects;
using Xunit;

namespace QuaveZa.Tests
{
    /// <summary>
    /// Runs UI code on its own STA thread and answers each modal window it opens, in order.
    /// </summary>
    internal static class Modal
    {
        internal static void Run(Action actBody, params Action<Form>[] arrAnswers)
        {
            Exception excThread = null;
            Thread thd = new Thread(() =>
            {
                try { Answering(actBody, arrAnswers); }
                catch (Exception ex) { excThread = ex; }
            });
            thd.SetApartmentState(ApartmentState.STA);
            thd.Start();
            Assert.True(thd.Join(60000), "the dialogs did not close");
            if (excThread != null)
                throw new Exception("in the dialog", excThread);
        }

        /// <summary>
        /// Runs actBody on the current UI thread, answering the modal windows it opens.
        /// </summary>
        internal static void Answering(Action actBody, params Action<Form>[] arrAnswers)
        {
            Exception excAnswer = null;
            int iNext = 0;
            HashSet<Form> setSeen = new HashSet<Form>();
            EventHandler evh = (s, e) =>
            {
                Form frm = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !f.InvokeRequired && !setSeen.Contains(f));
                if (frm == null)
                    return;
                setSeen.Add(frm);
                try
                {
                    if (iNext >= arrAnswers.Length)
                        throw new Exception("unexpected window: " + frm.GetType().Name + " \"" + frm.Text + "\"");
                    arrAnswers[iNext++](frm);
                }
                catch (Exception ex)
                {
                    if (excAnswer == null) excAnswer = ex;
                    frm.DialogResult = DialogResult.Cancel;
                }
            };
            Application.Idle += evh;
            try { actBody(); }
            finally { Application.Idle -= evh; }
            if (excAnswer != null)
                throw new Exception("answering a window", excAnswer);
            Assert.Equal(arrAnswers.Length, iNext);
        }

        /// <summary>A window's private field.</summary>
        internal static T F<T>(object obj, string strName)
        {
            for (Type t = obj.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (fi != null)
                    return (T)fi.GetValue(obj);
            }
            throw new MissingFieldException(obj.GetType().Name, strName);
        }

        /// <summary>Calls a private method (an event handler, say) as its event would.</summary>
        internal static object Call(object obj, string strName, params object[] arrArgs)
        {
            for (Type t = obj.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo mi = t.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).FirstOrDefault(m => m.Name == strName && m.GetParameters().Length == arrArgs.Length);
                if (mi != null)
                    return mi.Invoke(obj, arrArgs);
            }
            throw new MissingMethodException(obj.GetType().Name, strName);
        }

        /// <summary>Clicks a button of the window by its field name.</summary>
        internal static void Click(Form frm, string strButton)
        {
            F<Button>(frm, strButton).PerformClick();
        }

        /// <summary>Raises a control's Click event, as a mouse click does.</summary>
        internal static void RaiseClick(Control ctl)
        {
            Call(ctl, "OnClick", EventArgs.Empty);
        }

        /// <summary>Answers a message box with one of its buttons, keeping its caption.</summary>
        internal static Action<Form> Answer(DialogResult dr, List<string> lstTexts = null)
        {
            return f =>
            {
                if (lstTexts != null)
                    lstTexts.Add(f.Text);
                f.DialogResult = dr;
            };
        }
    }

    /// <summary>
    /// A new project in a temporary folder, with a page window on a page of it.
    /// </summary>
    internal static class Fixture
    {
        /// <summary>
        /// A created project; bOpen opens it as the program does, with its folder watchers (each
        /// holds an inotify instance, of which a user has few, so only when needed).
        /// </summary>
        internal static Project NewProject(bool bOpen = false)
        {
            string strPath = Path.Combine(Path.GetTempPath(), "dlg" + Path.GetRandomFileName());
            Project prj = new Project();
            Assert.Equal(Project.Create_Results.Success, prj.Create(strPath));
            if (!bOpen)
                return prj;
            prj = new Project();
            Assert.True(prj.Load(strPath));
            return prj;
        }

        internal static QuaveZa.Author.Documents.Page NewPage(Project prj)
        {
            QuaveZa.Agent.Projects.Page pg = new QuaveZa.Agent.Projects.Page();
            pg.Project = prj;
            return new QuaveZa.Author.Documents.Page(null, pg);
        }
    }
}
