/*
 * Example host of the two web controls. It plays the part of the web page that embeds one: it
 * puts the chosen control (DigitalSignatureActiveX or PublicDataActiveX) on a form and calls its
 * exposed methods by name, as the page's script does, each call given on the command line as
 * Name(arg1,arg2,...) (arguments split at commas), and prints each return value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RalreLia.AE.WebComponents;

namespace WebControlHost
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            UserControl control = args.Length == 0 ? null : Create(args[0]);
            if (control == null)
            {
                Console.WriteLine("usage: WebControlHost DigitalSignatureActiveX|PublicDataActiveX [-wait=seconds] \"Method(arg,...)\" ...");
                return 2;
            }
            int wait = 0;
            var calls = new List<string>();
            foreach (string arg in args.Skip(1))
            {
                if (arg.StartsWith("-wait=")) wait = int.Parse(arg.Substring(6));
                else calls.Add(arg);
            }
            var form = new Form { Text = args[0], ClientSize = control.Size };
            form.Controls.Add(control);
            form.Shown += (s, e) =>
            {
                foreach (string call in calls)
                    Console.WriteLine(call + " = " + Call(control, call));
                var timer = new Timer { Interval = Math.Max(1, wait * 1000) };
                timer.Tick += (s2, e2) => form.Close();
                timer.Start();
            };
            Application.Run(form);
            return 0;
        }

        public static UserControl Create(string name)
        {
            if (name == "DigitalSignatureActiveX") return new DigitalSignatureActiveX();
            if (name == "PublicDataActiveX") return new RalreLia.AE.WebComponents.PublicDataActiveX();
            return null;
        }

        /// <summary>The methods a page's script sees: the COM interface of a control without a class interface, else its own public methods.</summary>
        static IEnumerable<MethodInfo> Surface(Type type)
        {
            var ci = (ClassInterfaceAttribute)Attribute.GetCustomAttribute(type, typeof(ClassInterfaceAttribute));
            if (ci != null && ci.Value == ClassInterfaceType.None)
                return type.GetInterfaces().Where(i => i.GetCustomAttribute<ComVisibleAttribute>()?.Value == true).SelectMany(i => i.GetMethods());
            return type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        }

        /// <summary>Calls Name(arg1,...) on the control and returns what it returns, or the error the script would get.</summary>
        public static string Call(Control control, string call)
        {
            int open = call.IndexOf('(');
            string name = open < 0 ? call : call.Substring(0, open);
            string inner = open < 0 ? "" : call.Substring(open + 1, call.LastIndexOf(')') - open - 1);
            string[] args = inner.Length == 0 ? new string[0] : inner.Split(',');
            MethodInfo method = Surface(control.GetType()).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
            if (method == null)
                return "error: no method " + name + " with " + args.Length + " arguments";
            try
            {
                object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                return Convert.ToString(method.Invoke(control, values), CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                Exception inner2 = e is TargetInvocationException ? e.InnerException : e;
                return "error: " + inner2.GetType().Name + ": " + inner2.Message;
            }
        }
    }
}
