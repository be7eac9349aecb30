using System;

namespace hcore
{
    /// <summary>
    /// Wire number of a serialized field; Serializer's JSON form matches fields by name, not by this number.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ProtoMemberAttribute : Attribute
    {
        public int Tag;

        public ProtoMemberAttribute(int tag) { Tag = tag; }
        public ProtoMemberAttribute(int tag, bool a) : this(tag) { }
        public ProtoMemberAttribute(int tag, bool a, bool b) : this(tag) { }
    }
}
