using System.Runtime.Serialization;

namespace MinoTia.HL7.ITS
{
    /// <summary>
    /// HL7 concept descriptor: a code from a code system. The screens bind their status and data
    /// type combos to "code".
    /// </summary>
    [DataContract]
    [KnownType(typeof(CE))]
    public class CD
    {
        [DataMember]
        public string code { get; set; }
        [DataMember]
        public string codeSystem { get; set; }
        [DataMember]
        public string codeSystemName { get; set; }
        [DataMember]
        public string displayName { get; set; }
    }

    /// <summary>
    /// HL7 coded with equivalents; a CD as far as the screens use it.
    /// </summary>
    [DataContract]
    public class CE : CD
    {
    }
}
