// Stand-in for the licence classes of the Etable licence library (not in the project).
// It stands for an install that has no licence: no machine id, status unlicensed, every check refused.
// There is no key, setting or argument that changes that.
using System.Text;

namespace Etable
{
    /// <summary>Licence check of the host program.</summary>
    public class HiMet
    {
        /// <summary>Licence check: refused, as no licence is installed.</summary>
        public bool jcsfcs()
        {
            return false;
        }

        /// <summary>Rewrites a base-32 id (digits 0-9, A-V) as hex, five bits a digit; other characters are skipped.</summary>
        public static string Tran32to16(string id)
        {
            StringBuilder hex = new StringBuilder();
            int bits = 0, value = 0;
            foreach (char c in id.ToUpperInvariant())
            {
                int d = c >= '0' && c <= '9' ? c - '0' : c >= 'A' && c <= 'V' ? c - 'A' + 10 : -1;
                if (d < 0)
                    continue;
                value = (value << 5) | d;
                bits += 5;
                while (bits >= 4)
                {
                    bits -= 4;
                    hex.Append("0123456789abcdef"[(value >> bits) & 15]);
                }
                value &= (1 << bits) - 1;
            }
            return hex.ToString();
        }
    }

    /// <summary>Local licence status file.</summary>
    public class LicenseStatus
    {
        /// <summary>Whether a valid licence status is installed: never in this stand-in.</summary>
        public bool GetS()
        {
            return false;
        }

        /// <summary>Rewrites the status file after a server answer; refused without an id, so nothing is written.</summary>
        public bool Rew(string data)
        {
            return false;
        }
    }

    /// <summary>Licence state of the running program, read when a program starts.</summary>
    public class Start
    {
        /// <summary>The state an unlicensed install has: no id, status 0.</summary>
        public class State
        {
            public string ProgramName = "";
            /// <summary>Machine id of the installed licence: none.</summary>
            public string Sid { get { return ""; } }
            /// <summary>Serial number: none.</summary>
            public string Sno { get { return ""; } }
            /// <summary>Licence status: 0 = unlicensed.</summary>
            public int Sstate { get { return 0; } }
            /// <summary>Status stored with the program files: 0 = intact, same as an untouched install.</summary>
            public int Sstate_s { get { return 0; } }
            public int Allow;
            public int Code;
            public string testing = "";
        }

        public static State set { get; private set; } = new State();

        /// <summary>Reads the licence state for <paramref name="programName"/>; none is installed, so it stays unlicensed.</summary>
        public Start(string programName)
        {
            set = new State { ProgramName = programName };
        }

        /// <summary>Stores the licence server's answer. The id stays the install's own (none); number and tag are not kept.</summary>
        public static void SetValue(int allow, string sid, int number, int tag, int code)
        {
            set.Allow = allow;
            set.Code = code;
        }
    }

    /// <summary>Network probe used before talking to the licence server.</summary>
    public static class NetworkProbe
    {
        /// <summary>Whether the licence server can be reached: never, in this stand-in.</summary>
        public static bool IsConnected()
        {
            return false;
        }

        /// <summary>Machine id sent with reports: none on an unlicensed install.</summary>
        public static string GetMacID()
        {
            return Start.set.Sid;
        }
    }
}
