using System;

namespace hcore
{
    /// <summary>
    /// Wire number of a serialized field; Serializer's JSON form matches fields by name, not by this number.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ProtoMemberAttribute : Attribute
    {
        public ProtoMemberAttribute(int tag, bool a = false, bool b = false) { }
    }
}
