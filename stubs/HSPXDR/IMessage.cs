// Stands in for the HSPXDR library: the base class of every nomad_1_3 protocol message.
using System.IO;

namespace HSPXDR
{
    public abstract class IMessage
    {
        public abstract int GetID();

        public abstract string GetName();

        public abstract int GetLength();

        public abstract void Save(BinaryWriter stream);

        public abstract void Load(BinaryReader stream);

        public abstract void SetSubMessageFlag(bool bSubMessageFlag);

        public abstract bool GetSubMessageFlag();
    }
}
