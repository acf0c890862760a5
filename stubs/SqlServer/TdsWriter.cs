// Stand-in for SQL Server: writes the TDS tokens that its replies are made of.
using System;
using System.IO;
using System.Text;

namespace AlvoFen.Stubs.SqlServer
{
    public class TdsWriter : BinaryWriter
    {
        public TdsWriter() : base(new MemoryStream())
        {
        }

        public void BVarChar(string value)
        {
            Write((byte)value.Length);
            Write(Encoding.Unicode.GetBytes(value));
        }

        public void UsVarChar(string value)
        {
            Write((ushort)value.Length);
            Write(Encoding.Unicode.GetBytes(value));
        }

        /// <summary>
        /// A token whose body follows a USHORT of its length.
        /// </summary>
        public void Token(byte type, Action body)
        {
            Write(type);
            long start = BaseStream.Position;
            Write((ushort)0);
            body();
            long end = BaseStream.Position;
            BaseStream.Position = start;
            Write((ushort)(end - start - 2));
            BaseStream.Position = end;
        }

        /// <summary>
        /// DONE (0xFD), DONEPROC (0xFE) or DONEINPROC (0xFF).
        /// </summary>
        public void Done(byte type, ushort status, long rows)
        {
            Write(type);
            Write(status);
            Write((ushort)0);
            Write(rows);
        }

        public void Error(int number, string message)
        {
            Token(0xAA, () =>
            {
                Write(number);
                Write((byte)1);
                Write((byte)16);
                UsVarChar(message);
                BVarChar("stand-in");
                BVarChar("");
                Write(1);
            });
        }
    }
}
