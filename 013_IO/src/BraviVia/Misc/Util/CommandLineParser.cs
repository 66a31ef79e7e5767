using System;
using System.Collections;
using System.IO;

namespace BraviVia.Misc.Util
{
    /// <summary>
    /// Splits a command line into options, written "-name" or "-name:value", and parameters, the
    /// other arguments. "@file" names a response file whose lines are read as arguments in its
    /// place.
    /// </summary>
    public class CommandLineParser
    {
        public CommandLineParser(string[] args)
        {
            m_Args = new ArrayList(args);
        }

        /// <summary>
        /// Replaces each "@file" argument by the non-blank lines of that file, one argument a line.
        /// </summary>
        public void ExpandResponseFiles()
        {
            ArrayList args = new ArrayList();
            foreach (string arg in m_Args)
            {
                if (!arg.StartsWith("@"))
                {
                    args.Add(arg);
                    continue;
                }
                foreach (string line in File.ReadAllLines(arg.Substring(1)))
                {
                    if (line.Trim().Length > 0)
                        args.Add(line.Trim());
                }
            }
            m_Args = args;
        }

        /// <summary>
        /// The value of the first option of that name, names compared without case; an option
        /// given without a value yields an empty string, a missing option null.
        /// </summary>
        public string GetOptionValue(string name)
        {
            foreach (string arg in m_Args)
            {
                if (!arg.StartsWith("-"))
                    continue;
                int colon = arg.IndexOf(':');
                string option = (colon < 0) ? arg.Substring(1) : arg.Substring(1, colon - 1);
                if (string.Compare(option, name, true) == 0)
                    return (colon < 0) ? string.Empty : arg.Substring(colon + 1);
            }
            return null;
        }

        /// <summary>
        /// The arguments that are not options, in their order.
        /// </summary>
        public string[] GetParameters()
        {
            ArrayList parameters = new ArrayList();
            foreach (string arg in m_Args)
            {
                if (!arg.StartsWith("-"))
                    parameters.Add(arg);
            }
            return (string[])parameters.ToArray(typeof(string));
        }

        private ArrayList m_Args;
    }
}
