// Stand-in for the vendor's Topos exception types (Topos.ToposExceptions, Topos.SherpaExceptions,
// Topos.TPDataTier.DataTierException): the host framework is not ours and can't be had.
using System;

namespace Topos.ToposExceptions
{
    public class BSTierException : Exception
    {
        public BSTierException(string message) : base(message) { }
        public BSTierException(string message, Exception inner) : base(message, inner) { }
        public BSTierException(string message, string details, Exception inner) : base(message, inner) { Details = details; }
        public string Details { get; private set; }
    }
}

namespace Topos.SherpaExceptions
{
    public class AddInException : Exception
    {
        public AddInException(string message) : base(message) { }
    }

    public class ViewException : Exception
    {
        public ViewException() { }
        public ViewException(string message) : base(message) { }
        public string HelpMessage { get; set; }
        public override string Message { get { return HelpMessage ?? base.Message; } }
    }
}

namespace Topos.TPDataTier
{
    public class DataTierException : Exception
    {
        public DataTierException(string message) : base(message) { }
        public DataTierException(string message, Exception inner) : base(message, inner) { }
    }
}
