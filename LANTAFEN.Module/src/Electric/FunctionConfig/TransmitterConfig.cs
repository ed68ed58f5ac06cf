namespace LANTAFEN.Module.Electric.FunctionConfig
{
    /// <summary>
    /// Temperature transmitter, named by the id of its record in the transducer library.
    /// </summary>
    public class TransmitterConfig : ElectricalFuncConfig
    {
        private string _id = string.Empty;
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _transducerName = string.Empty;
        public string TransducerName
        {
            get { return _transducerName; }
            set { _transducerName = value; }
        }

        private string _transducerSN = string.Empty;
        public string TransducerSN
        {
            get { return _transducerSN; }
            set { _transducerSN = value; }
        }
    }
}
