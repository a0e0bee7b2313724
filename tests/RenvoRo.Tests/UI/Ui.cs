/*
 * Test helpers reach into forms by reflection and answer dialogs without a person. Get and Call
 * search the object's type and then each base type for a field or method of any visibility, so
 * private members declared on a base form are found. Click builds on Call, with the owner as
 * sender. Dialogs hooks Application.Idle from construction until Dispose, and closes each modal
 * form it sees after recording what that form showed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace RenvoRo.Tests.UI
{
    /// <summary>
    /// Drives the program's forms as a user would: reads their controls and calls their event
    /// handlers, which are private.
    /// </summary>
    internal static class Ui
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object owner, string name)
        {
            // Private fields declared on a base type are not returned by GetField on a derived
            // type, so each type up the chain is asked in turn.
            for (var type = owner.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, Any);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public static object Call(object owner, string method, params object[] args)
        {
            for (var type = owner.GetType(); type != null; type = type.BaseType)
            {
                // Matches by name and argument count only; if several overloads share that count,
                // the first one returned is used.
                var m = type.GetMethods(Any).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m != null)
                {
                    // Rethrows the handler's own exception instead of the reflection wrapper, so
                    // tests can catch the type the code under test throws.
                    try { return m.Invoke(owner, args); }
                    catch (TargetInvocationException e) { throw e.InnerException; }
                }
            }
            throw new MissingMethodException(owner.GetType().Name, method);
        }

        /// <summary>Raises a control's handler as a click would.</summary>
        public static void Click(object owner, string handler)
        {
            Call(owner, handler, owner, EventArgs.Empty);
        }

        public static ProjectForm ShowProjectForm()
        {
            var form = new ProjectForm(false, false);
            form.Show();
            // Lets pending messages for the newly shown form be handled before the test reads it.
            Application.DoEvents();
            return form;
        }
    }

    /// <summary>
    /// Answers the modal dialogs and message boxes the code under test opens, and keeps their
    /// captions and texts.
    /// </summary>
    internal sealed class Dialogs : IDisposable
    {
        public readonly List<string> Shown = new List<string>();
        readonly Func<Form, DialogResult> _answer;

        public Dialogs(Func<Form, DialogResult> answer = null)
        {
            // With no answer given, every dialog is accepted with OK.
            _answer = answer ?? (f => DialogResult.OK);
            Application.Idle += OnIdle;
        }

        void OnIdle(object sender, EventArgs e)
        {
            // Copied with ToList because closing a form changes Application.OpenForms while it is
            // being enumerated.
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
            {
                // Forms without a private msgbox_text field record only their caption; a caption
                // of Save with text Overwrite? records "Save: Overwrite?".
                var text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form) as string;
                Shown.Add(form.Text + (text == null ? "" : ": " + text));
                form.DialogResult = _answer(form);
                form.Close();
            }
        }

        public void Dispose()
        {
            // Application.Idle is static, so without this the handler would keep answering dialogs
            // in later tests.
            Application.Idle -= OnIdle;
        }
    }
}
