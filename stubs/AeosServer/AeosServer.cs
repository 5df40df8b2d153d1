/*
 * Stand-in for the AEOS server (its CORBA naming service and the server side that calls the
 * workstation services). Publishes a naming context at corbaloc::<host>:<port>/JBoss/Naming/root
 * (port 3528 unless --port N is given) and reads commands from standard input:
 *   list                                        the bound names
 *   captureDocument NAME
 *   addRemote NAME A B
 *   printCard NAME LAYOUT [KEY=VALUE ...]
 *   printPhotoCard NAME LAYOUT FRONT BACK [KEY=VALUE ...] [@KEY=IMAGEFILE ...]
 *   quit                                        (end of input ends it too)
 * A call goes to the service bound under NAME and prints what comes back, or the error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Text.RegularExpressions;
using Ch.Elca.Iiop;
using omg.org.CosNaming;
using omg.org.CosNaming.NamingContext_package;

namespace AeosServer
{
    public class NamingContextImpl : MarshalByRefObject, NamingContext
    {
        private readonly Dictionary<string, object> m_bound = new Dictionary<string, object>();

        /// <summary>
        /// Every name is flattened into one key, with components joined by "/" and id and kind
        /// joined by ".", so this stub keeps no nested contexts. Any multi-component name binds and
        /// resolves directly, while a CosNaming context needs each leading component bound to a
        /// context and otherwise raises NotFound. Id "a" with kind "b" also shares a key with id
        /// "a.b" and no kind, which CosNaming keeps apart.
        /// </summary>
        private static string Key(NameComponent[] n)
        {
            return string.Join("/", n.Select(c => string.IsNullOrEmpty(c.kind) ? c.id : c.id + "." + c.kind));
        }

        public object resolve(NameComponent[] n)
        {
            lock (m_bound)
            {
                object obj;
                if (!m_bound.TryGetValue(Key(n), out obj))
                    throw new NotFound(Key(n));
                return obj;
            }
        }

        public void rebind(NameComponent[] n, object obj)
        {
            lock (m_bound)
                m_bound[Key(n)] = obj;
            Console.WriteLine("bound " + Key(n));
        }

        public void unbind(NameComponent[] n)
        {
            lock (m_bound)
            {
                if (!m_bound.Remove(Key(n)))
                    throw new NotFound(Key(n));
            }
            Console.WriteLine("unbound " + Key(n));
        }

        public string[] Names()
        {
            lock (m_bound)
                return m_bound.Keys.OrderBy(k => k).ToArray();
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 3528;
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--port")
                    port = int.Parse(args[i + 1]);

            ChannelServices.RegisterChannel(new IiopChannel(port), false);
            NamingContextImpl naming = new NamingContextImpl();
            RemotingServices.Marshal(naming, "JBoss/Naming/root");
            Console.WriteLine("naming context at corbaloc::" + Dns.GetHostName() + ":" + port + "/JBoss/Naming/root");

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = Regex.Matches(line, "(?:\"[^\"]*\"|[^\\s\"])+").Cast<Match>().Select(m => m.Value.Replace("\"", "")).ToArray();
                if (words.Length == 0)
                    continue;
                if (words[0] == "quit")
                    break;
                try
                {
                    if (words[0] == "list")
                        Console.WriteLine("names: " + string.Join(" ", naming.Names()));
                    else
                        Print(Call(naming, words));
                }
                catch (Exception e)
                {
                    if (e is TargetInvocationException)
                        e = e.InnerException;
                    Console.WriteLine("error: " + e.GetType().FullName + ": " + e.Message);
                }
            }
            return 0;
        }

        /// <summary>Calls the method that the first word names on the service bound under the second.</summary>
        private static object Call(NamingContextImpl naming, string[] words)
        {
            if (words.Length < 2)
                throw new ArgumentException("usage: " + words[0] + " NAME ...");
            object service = naming.resolve(new[] { new NameComponent(words[1], "") });
            object[] args;
            switch (words[0])
            {
                case "captureDocument":
                    args = new object[0];
                    break;
                case "addRemote":
                    args = new object[] { int.Parse(words[2]), int.Parse(words[3]) };
                    break;
                case "printCard":
                    args = new object[] { Map(words.Skip(3), false), words[2] };
                    break;
                case "printPhotoCard":
                    args = new object[] { Map(words.Skip(5), false), words[2], bool.Parse(words[3]), bool.Parse(words[4]), Map(words.Skip(5), true) };
                    break;
                default:
                    throw new ArgumentException("unknown command " + words[0]);
            }
            MethodInfo method = service.GetType().GetMethod(words[0]);
            if (method == null)
                throw new MissingMethodException(service.GetType().FullName, words[0]);
            return method.Invoke(service, args);
        }

        /// <summary>KEY=VALUE words as a map of strings, or @KEY=FILE words as a map of the files' bytes.</summary>
        private static Hashtable Map(IEnumerable<string> words, bool images)
        {
            Hashtable map = new Hashtable();
            foreach (string w in words.Where(w => w.StartsWith("@") == images && w.Contains("=")))
            {
                string key = w.Substring(images ? 1 : 0, w.IndexOf('=') - (images ? 1 : 0));
                string value = w.Substring(w.IndexOf('=') + 1);
                map[key] = images ? (object)new com.obrovan.aeos.cardprinter.ByteArrayContainerImpl(File.ReadAllBytes(value)) : value;
            }
            return map;
        }

        private static void Print(object result)
        {
            Hashtable map = result as Hashtable;
            if (map == null)
            {
                Console.WriteLine("result: " + (result ?? "(none)"));
                return;
            }
            Console.WriteLine("result: " + map.Count + " entries");
            foreach (DictionaryEntry e in map)
                Console.WriteLine("  " + e.Key + " = " + e.Value);
        }
    }
}
