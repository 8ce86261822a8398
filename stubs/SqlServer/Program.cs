// Stand-in for SQL Server, which can't be had here: a small TDS server that answers Mono's SqlClient.
// It signs in any login and runs each stored-procedure call (RPC) as the PostgreSQL function of the
// same name, its parameters passed by name as values, and sends the rows back as one result set.
// Usage: SqlServer <port on 127.0.0.1> <PostgreSQL connection string>
using System.Net;
using System.Net.Sockets;
using System.Text;
using Npgsql;

// Accepts loopback TCP clients, one task each, and answers TDS requests: prelogin and login with
// fixed replies, and RPC calls by running a PostgreSQL query and writing its rows back as one
// result set.
var db = NpgsqlDataSource.Create(args[1]);
byte[] collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
listener.Start();
while (true)
{
    var client = listener.AcceptTcpClient();
    _ = Task.Run(() => Serve(client));
}

void Serve(TcpClient client)
{
    using var s = client.GetStream();
    try
    {
        while (true)
        {
            var (type, msg) = Read(s);
            var o = new MemoryStream();
            var w = new BinaryWriter(o);
            if (type == 18) // PRELOGIN: VERSION, then ENCRYPTION = not supported
                w.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 15, 0, 0, 0, 0, 0, 2 });
            else if (type == 16) // LOGIN7: collation ENVCHANGE, LOGINACK for TDS 7.4, DONE
            {
                w.Write((byte)0xE3); w.Write((ushort)8); w.Write((byte)7); w.Write((byte)5); w.Write(collation); w.Write((byte)0);
                w.Write((byte)0xAD); w.Write((ushort)16); w.Write((byte)1); w.Write(new byte[] { 0x74, 0, 0, 4 });
                w.Write((byte)3); w.Write(Encoding.Unicode.GetBytes("SQL")); w.Write(new byte[] { 15, 0, 0, 0 });
                Done(w, 0, 0);
            }
            else if (type == 3)
            {
                try { Rpc(new BinaryReader(new MemoryStream(msg)), w); }
                catch (Exception e)
                {
                    o.SetLength(0);
                    var text = Encoding.Unicode.GetBytes(e.Message);
                    w.Write((byte)0xAA); w.Write((ushort)(14 + text.Length));
                    w.Write(50000); w.Write((byte)1); w.Write((byte)16);
                    w.Write((ushort)e.Message.Length); w.Write(text); w.Write((ushort)0); w.Write(0);
                    Done(w, 2, 0);
                }
            }
            else
                Done(w, 0, 0);
            Send(s, o.ToArray());
        }
    }
    catch (EndOfStreamException) { }
}

void Rpc(BinaryReader r, BinaryWriter w)
{
    r.ReadBytes(r.ReadInt32() - 4); // ALL_HEADERS
    string proc = Text(r, r.ReadUInt16() * 2, Encoding.Unicode);
    r.ReadUInt16();
    using var cmd = db.CreateCommand();
    var named = new List<string>();
    while (r.BaseStream.Position < r.BaseStream.Length)
    {
        string name = Text(r, r.ReadByte() * 2, Encoding.Unicode).TrimStart('@');
        r.ReadByte();
        byte type = r.ReadByte();
        object value;
        if (type == 0x26) // intN
        {
            r.ReadByte();
            value = r.ReadByte() == 0 ? DBNull.Value : r.ReadInt32();
        }
        else // varchar (0xA7) or nchar (0xEF)
        {
            r.ReadUInt16(); r.ReadBytes(5);
            int n = r.ReadUInt16();
            value = n == 0xFFFF ? DBNull.Value : Text(r, n, type == 0xEF ? Encoding.Unicode : Encoding.Latin1);
        }
        cmd.Parameters.Add(new NpgsqlParameter { Value = value });
        named.Add($"{name} => ${named.Count + 1}");
    }
    cmd.CommandText = $"SELECT * FROM {proc}({string.Join(", ", named)})";
    using var rows = cmd.ExecuteReader();
    w.Write((byte)0x81); w.Write((ushort)rows.FieldCount);
    for (int i = 0; i < rows.FieldCount; i++)
    {
        // Every column is described as nvarchar(4000) and each value is sent as its text, whatever
        // its PostgreSQL type, whereas SQL Server sends each column's own type.
        w.Write(0); w.Write((ushort)1); w.Write((byte)0xE7); w.Write((ushort)8000); w.Write(collation);
        w.Write((byte)rows.GetName(i).Length); w.Write(Encoding.Unicode.GetBytes(rows.GetName(i)));
    }
    long count = 0;
    for (; rows.Read(); count++)
    {
        w.Write((byte)0xD1);
        for (int i = 0; i < rows.FieldCount; i++)
        {
            var bytes = rows.IsDBNull(i) ? null : Encoding.Unicode.GetBytes(rows.GetValue(i).ToString()!);
            w.Write((ushort)(bytes?.Length ?? 0xFFFF)); w.Write(bytes ?? []);
        }
    }
    Done(w, 0x10, count);
}

static string Text(BinaryReader r, int bytes, Encoding e) => e.GetString(r.ReadBytes(bytes));

static void Done(BinaryWriter w, ushort status, long count)
{
    w.Write((byte)0xFD); w.Write(status); w.Write((ushort)0); w.Write(count);
}

static (int, byte[]) Read(Stream s)
{
    var body = new MemoryStream();
    var h = new byte[8];
    do
    {
        s.ReadExactly(h);
        var b = new byte[(h[2] << 8 | h[3]) - 8];
        s.ReadExactly(b);
        body.Write(b);
    } while ((h[1] & 1) == 0);
    return (h[0], body.ToArray());
}

static void Send(Stream s, byte[] data)
{
    for (int i = 0; ; i += 4088)
    {
        int n = Math.Min(4088, data.Length - i);
        bool last = i + n == data.Length;
        s.Write(new byte[] { 4, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, 0, 0 });
        s.Write(data, i, n);
        if (last) break;
    }
}
