/*
 * Runs the add-in outside its client. Main finds the class whose export attribute names
 * ExportName, creates it, binds a Printer to each application-visible event and shows the add-in's
 * control in a form. A background thread then turns each line of standard input into a call of an
 * application-visible method, which runs on the form's thread. End of input closes the form and so
 * ends Application.Run.
 */
using Microsoft.Dynamics.Framework.UI.Extensibility;
using Microsoft.Dynamics.Framework.UI.Extensibility.WinForms;
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace AddInHost
{
    /// <summary>
    /// The client's part and no more: loads the add-in by its export name, shows its control, prints
    /// each event of the add-in and calls its methods from standard input, one line a call:
    /// Name|argument|argument.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Must equal the Name on the add-in's ControlAddInExportAttribute, or First throws.
        /// </summary>
        private const string ExportName = "Torlato.Baxi.ControlAddIn";

        [STAThread]
        private static void Main()
        {
            Type addInType = Assembly.Load("BaxiControlAddin").GetTypes()
                .First(t => t.GetCustomAttribute<ControlAddInExportAttribute>()?.Name == ExportName);
            WinFormsControlAddInBase addIn = (WinFormsControlAddInBase)Activator.CreateInstance(addInType);
            foreach (EventInfo visibleEvent in addInType.GetEvents().Where(IsApplicationVisible))
            {
                Printer printer = new Printer { EventName = visibleEvent.Name };
                // MethodInvoker events carry no data and get PrintNoData; any other event must
                // take a sender and an EventArgs-derived argument so that it can bind to Print.
                MethodInfo handler = typeof(Printer).GetMethod(visibleEvent.EventHandlerType == typeof(MethodInvoker) ? "PrintNoData" : "Print");
                visibleEvent.AddEventHandler(addIn, Delegate.CreateDelegate(visibleEvent.EventHandlerType, printer, handler));
            }
            Form form = new Form { Text = ExportName, Width = 560, Height = 150 };
            form.Controls.Add(addIn.Control);
            // The reader starts only once the form is shown, because Invoke needs the form's
            // window handle; as a background thread it cannot keep the process alive.
            form.Shown += delegate { new Thread(() => ReadCalls(form, addIn)) { IsBackground = true }.Start(); };
            Application.Run(form);
        }

        private static bool IsApplicationVisible(MemberInfo member) => member.IsDefined(typeof(ApplicationVisibleAttribute));

        private static void ReadCalls(Form form, object addIn)
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // CreatePurchase|12500|SO-1 gives three parts, a name and two arguments, so only a
                // method with two parameters is accepted; an argument cannot itself hold a '|'.
                string[] parts = line.Split('|');
                try
                {
                    MethodInfo method = addIn.GetType().GetMethods().FirstOrDefault(m => m.Name == parts[0] && IsApplicationVisible(m))
                        ?? throw new ArgumentException("no [ApplicationVisible] method " + parts[0]);
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length != parts.Length - 1)
                        throw new ArgumentException(parts[0] + " takes " + parameters.Length + " argument(s)");
                    object[] arguments = parameters.Select((p, i) => Convert(parts[i + 1], p.ParameterType)).ToArray();
                    // The call runs on the form's thread, which owns the control, and Invoke waits
                    // for its result.
                    object result = form.Invoke(new Func<object>(() => method.Invoke(addIn, arguments)));
                    Console.WriteLine(method.ReturnType == typeof(void) ? parts[0] + " done" : parts[0] + " returned " + (result ?? "null"));
                }
                catch (Exception ex)
                {
                    // Any failure is printed and the loop goes on to the next line.
                    Console.WriteLine("error: " + (ex is TargetInvocationException ? ex.InnerException.Message : ex.Message));
                }
            }
            // Close must run on the form's thread; BeginInvoke does not wait for it.
            form.BeginInvoke(new MethodInvoker(form.Close));
        }

        /// <summary>
        /// A string, int or bool as it is written; any other type is a new object whose properties
        /// the argument sets: Name=value;Name=value.
        /// </summary>
        private static object Convert(string argument, Type type)
        {
            // Parsed with the invariant culture, so a double is written 12.5 on any locale.
            if (type == typeof(string) || type.IsPrimitive)
                return System.Convert.ChangeType(argument, type, CultureInfo.InvariantCulture);
            object value = Activator.CreateInstance(type);
            // Splitting on the first '=' only lets a value contain '='. An entry without '=' has
            // no value and throws, which ReadCalls prints. A trailing ';' is ignored.
            foreach (string[] pair in argument.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(new[] { '=' }, 2)))
            {
                PropertyInfo property = type.GetProperty(pair[0]) ?? throw new ArgumentException(type.Name + " has no property " + pair[0]);
                property.SetValue(value, System.Convert.ChangeType(pair[1], property.PropertyType, CultureInfo.InvariantCulture));
            }
            return value;
        }

        private class Printer
        {
            public string EventName;

            public void PrintNoData() => Console.WriteLine(EventName);

            /// <summary>
            /// The event's name and the properties of its data, one level down, byte arrays as hex.
            /// </summary>
            public void Print(object sender, EventArgs e)
            {
                string data = string.Join(" ", e.GetType().GetProperties().SelectMany(p => Describe(p.Name, p.GetValue(e), true)));
                Console.WriteLine((EventName + " " + data).TrimEnd());
            }

            /// <summary>
            /// At the first level, a value that is not null, a string, a primitive or a byte array
            /// is replaced by its own properties, named without the outer name; deeper values print
            /// through ToString. A byte array {0x0A, 0xFF} gives name=0AFF and a null gives name=.
            /// Newlines become \n so that each event stays on one line.
            /// </summary>
            private static string[] Describe(string name, object value, bool goDown)
            {
                if (value is byte[] bytes)
                    return new[] { name + "=" + BitConverter.ToString(bytes).Replace("-", "") };
                if (goDown && value != null && !(value is string) && !value.GetType().IsPrimitive)
                    return value.GetType().GetProperties().SelectMany(p => Describe(p.Name, p.GetValue(value), false)).ToArray();
                return new[] { name + "=" + value?.ToString().Replace("\n", "\\n") };
            }
        }
    }
}
