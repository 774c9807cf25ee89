// Stand-in for the workflow (BPM) engine's client library: its exception, error kinds and name comparison.
using System;

namespace BPM
{
    public enum BPMExceptionType
    {
        Unknown,
        UserNotExist,
        FormDataInvalid,
        NoPermision
    }

    public class BPMException : Exception
    {
        private BPMExceptionType _type;

        public BPMException(BPMExceptionType type, string message) : base(message)
        {
            _type = type;
        }

        public BPMException(string message) : this(BPMExceptionType.Unknown, message)
        {
        }

        public BPMExceptionType ExpetionType
        {
            get { return _type; }
        }
    }

    public class NameCompare
    {
        /// <summary>Names compare without regard to case, as the engine does.</summary>
        public static bool EquName(string name1, string name2)
        {
            return string.Equals(name1, name2, StringComparison.OrdinalIgnoreCase);
        }
    }
}
