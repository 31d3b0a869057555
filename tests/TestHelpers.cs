using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the modal forms that the library opens: a WinForms timer, started before the call,
/// hands each form that opens to the next step, in order.
/// </summary>
static class UiDriver
{
    public static void Drive(params Action<Form>[] steps)
    {
        Queue<Action<Form>> queue = new Queue<Action<Form>>(steps);
        HashSet<Form> handled = new HashSet<Form>();
        Timer timer = new Timer { Interval = 150 };
        timer.Tick += (sender, e) =>
        {
            Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !handled.Contains(f));
            if (form == null)
                return;
            handled.Add(form);
            Action<Form> step = queue.Dequeue();
            if (queue.Count == 0)
                timer.Stop();
            try
            {
                step(form);
            }
            catch (Exception ex)
            {
                // A failed step closes its form, so that the test fails instead of waiting.
                Console.WriteLine(ex);
                form.Close();
            }
        };
        timer.Start();
    }

    public static T Find<T>(Control root, Func<T, bool> match = null) where T : Control
    {
        foreach (Control child in root.Controls)
        {
            T found = child as T;
            if (found != null && (match == null || match(found)))
                return found;
            found = Find(child, match);
            if (found != null)
                return found;
        }
        return null;
    }

    public static void Click(Form form, string buttonText)
    {
        Find<Button>(form, b => b.Text.Replace("&", "") == buttonText).PerformClick();
    }

    /// <summary>Raises a control's event as Windows Forms does, through its On... method.</summary>
    public static void Raise(Control control, string onEvent, EventArgs e)
    {
        typeof(Control).GetMethod(onEvent, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
    }

    /// <summary>The text that Mono's message box shows.</summary>
    public static string MessageText(Form messageBox)
    {
        return (string)messageBox.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(messageBox);
    }
}

/// <summary>
/// A new temporary folder that is the current folder until disposed, for the helpers that
/// write beside the program (errors.log, ZDataTable's XML files).
/// </summary>
sealed class TempFolder : IDisposable
{
    public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
    private readonly string previous = Environment.CurrentDirectory;

    public TempFolder()
    {
        System.IO.Directory.CreateDirectory(Path);
        Environment.CurrentDirectory = Path;
    }

    public string File(string name)
    {
        return System.IO.Path.Combine(Path, name);
    }

    public void Dispose()
    {
        Environment.CurrentDirectory = previous;
        System.IO.Directory.Delete(Path, true);
    }
}
