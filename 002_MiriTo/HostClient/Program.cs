/*
 * A command-line PC client for the device. It builds a Command from the arguments, sends it with
 * Request and prints the answer. When the answer is a success and names a TcpPort, Transfer opens
 * a second connection and either uploads FILE or downloads data. The downloaded data is saved to
 * FILE, or decoded into the DTO that CreateDto picks and printed by reflection. Request, Download
 * and Upload all connect through Connect, which retries while the port is still closed. The listen
 * mode skips all of this and waits for one UDP datagram.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using MiriTo.Common.BusinessObjects;
using MiriTo.Common.Helpers;
using MiriTo.Host.BusinessObjects;
using MiriTo.Host.Dto;

namespace MiriTo.HostClient
{
    /// <summary>
    /// PC side of the sync protocol, the example of MiriTo's host:
    ///   HostClient ADDRESS COMMAND [Key=Value ...] [FILE]
    /// sends COMMAND (the "Get" key, with Protocol=2 and a TaskId) to ADDRESS:10101 and prints the
    /// answer. When the answer names a data port (TcpPort), CopyFileToDevice sends FILE there,
    /// ImportDto sends FILE (Type=AssetPageDto: a text file, one asset a line,
    /// "EquipType;Equipment;Location;SamplingPoint;MfrName;MfrModel;Serial"; else the bytes of a
    /// DTO saved before), and the other commands receive into FILE or print what they receive.
    ///   HostClient listen [SECONDS]
    /// prints the device status broadcasts that arrive on UDP port 10112.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// How long, in milliseconds, Connect keeps retrying a refused connection. With the 50 ms
        /// pause between tries this allows roughly sixty attempts before the last SocketException
        /// is thrown.
        /// </summary>
        private const int ConnectTimeout = 3000;

        public static int Main(string[] args)
        {
            // Listen mode is checked before the argument count so that "listen" alone works,
            // waiting 60 seconds. A non-numeric SECONDS makes Convert.ToInt32 throw.
            if (args.Length >= 1 && args[0] == "listen")
            {
                Command status = Listen(args.Length > 1 ? Convert.ToInt32(args[1]) : 60);
                Print(status);
                return status.IsSuccess ? 0 : 1;
            }

            // The exit codes are 0 for a successful answer, 1 for an answer that is not a success
            // and 2 for a usage error.
            if (args.Length < 2)
            {
                Console.WriteLine("HostClient ADDRESS COMMAND [Key=Value ...] [FILE] | HostClient listen [SECONDS]");
                return 2;
            }

            string address = args[0];
            // FILE is the first argument after COMMAND that has no '='. It may stand anywhere
            // among the Key=Value pairs, any later such arguments are ignored, and it is null when
            // there is none.
            string file = args.Skip(2).FirstOrDefault(x => !x.Contains("="));
            Command cmd = new Command2 { { FieldNames.Get, args[1] }, { FieldNames.TaskId, Environment.TickCount.ToString() } };
            foreach (string arg in args.Skip(2).Where(x => x.Contains("=")))
            {
                // The argument is split at its first '=' only, so a value may contain '='. For
                // example, "Name=a=b" sets key "Name" to "a=b".
                cmd[arg.Substring(0, arg.IndexOf('='))] = arg.Substring(arg.IndexOf('=') + 1);
            }

            Command ack = Request(address, cmd);
            Print(ack);

            // The exit code depends only on the answer. A failing transfer throws out of Main
            // instead of changing the code.
            if (ack.IsSuccess && ack.TcpPort > 0)
            {
                Transfer(address, ack.TcpPort, cmd, file);
            }

            return ack.IsSuccess ? 0 : 1;
        }

        private static void Transfer(string address, int port, Command cmd, string file)
        {
            // These two methods upload FILE, so FILE must be given; File.ReadAllBytes throws on a
            // null path.
            if (cmd.Method == FieldNames.CopyFileToDevice || cmd.Method == FieldNames.ImportDto)
            {
                // A text asset list is parsed only when Type equals AssetPageDto. Any other
                // ImportDto, and CopyFileToDevice, sends the file's bytes unchanged.
                byte[] data = cmd.Method == FieldNames.ImportDto && cmd.GetValueOrNull(FieldNames.Type) == FieldNames.AssetPageDto
                    ? ToBytes(ReadAssets(file))
                    : File.ReadAllBytes(file);
                Upload(address, port, data);
                Console.WriteLine("sent {0} bytes", data.Length);
                return;
            }

            byte[] received = Download(address, port);
            // The MD5 of the raw bytes lets the received data be compared with the device's copy.
            Console.WriteLine("received {0} bytes, MD5 {1}", received.Length, MD5Helper.GetMD5Hash(new MemoryStream(received)));

            AbstractDto dto = CreateDto(cmd);
            // FILE takes precedence: the raw bytes are saved and not decoded. Without FILE the
            // data is printed only when CreateDto knows the method; otherwise only the size and
            // MD5 are shown.
            if (file != null)
            {
                File.WriteAllBytes(file, received);
            }
            else if (dto != null)
            {
                // The reader decodes strings in the stream as UTF-16 little-endian.
                dto.Read(new BinaryReader(new MemoryStream(received), Encoding.Unicode));
                Print(dto, string.Empty);
            }
        }

        /// <summary>
        /// Maps a download method to the DTO that decodes its data. Null means the data is not
        /// decoded.
        /// </summary>
        private static AbstractDto CreateDto(Command cmd)
        {
            switch (cmd.Method)
            {
                case FieldNames.AssetTable: return new AssetTableDto();
                case FieldNames.AssetPage: return new AssetPageDto();
                case FieldNames.ProbeAssetPage: return new ProbeAssetPageDto();
                case FieldNames.ProbePage: return new ProbePageDto();
                // A Probe request with ProbeRaw set true gets the raw points DTO; otherwise it
                // gets the plain probe DTO.
                case FieldNames.Probe: return cmd.GetBoolOrDefault(FieldNames.ProbeRaw) ? (AbstractDto)new ProbeRawPointsDto() : new ProbeDto();
                default: return null;
            }
        }

        /// <summary>
        /// Sends the command and reads the answer, which ends when the host closes the connection.
        /// </summary>
        public static Command Request(string address, Command cmd)
        {
            using (TcpClient client = Connect(address, NetConfig.TcpCmdPort))
            {
                byte[] data = cmd.ToByteArray();
                client.GetStream().Write(data, 0, data.Length);
                // Half-closing the send side marks the end of the command while the receive side
                // stays open for the answer.
                client.Client.Shutdown(SocketShutdown.Send);

                Command ack = new Command();
                data = ReadToEnd(client.GetStream());
                // An empty answer leaves a Command without keys, and Main then goes by that
                // Command's IsSuccess.
                if (data.Length > 0)
                {
                    ack.Deserialize(data);
                }

                return ack;
            }
        }

        public static byte[] Download(string address, int port)
        {
            using (TcpClient client = Connect(address, port))
            {
                // Nothing is sent on this connection: the data ends when the host closes it.
                return ReadToEnd(client.GetStream());
            }
        }

        public static void Upload(string address, int port, byte[] data)
        {
            using (TcpClient client = Connect(address, port))
            {
                // Disposing the client closes the connection, and that close is what marks the end
                // of the upload.
                client.GetStream().Write(data, 0, data.Length);
            }
        }

        public static byte[] ToBytes(AbstractDto dto)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                dto.CopyTo(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Waits for one status broadcast of the device.
        /// </summary>
        public static Command Listen(int seconds)
        {
            // The socket is bound to the port on all interfaces. Only the first datagram is read,
            // and a receive timeout throws SocketException. A SECONDS of 0 gives a timeout of 0,
            // which waits without limit.
            using (UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Any, NetConfig.UdpTXOut)))
            {
                udp.Client.ReceiveTimeout = seconds * 1000;
                IPEndPoint from = null;
                byte[] data = udp.Receive(ref from);
                Console.WriteLine("from {0}", from);

                Command status = new Command();
                status.Deserialize(data);
                return status;
            }
        }

        /// <summary>
        /// The host opens a data port just after it answers: try for as long as it waits.
        /// </summary>
        private static TcpClient Connect(string address, int port)
        {
            // The elapsed time is taken as an int difference of TickCount values, which stays
            // correct across the counter's wrap because int arithmetic is unchecked by default.
            int start = Environment.TickCount;
            while (true)
            {
                try
                {
                    return new TcpClient(address, port);
                }
                catch (SocketException)
                {
                    // Once more than 3000 ms have passed, the last connect failure is rethrown to
                    // the caller.
                    if (Environment.TickCount - start > ConnectTimeout)
                    {
                        throw;
                    }

                    Thread.Sleep(50);
                }
            }
        }

        private static byte[] ReadToEnd(Stream stream)
        {
            using (MemoryStream data = new MemoryStream())
            {
                // CopyTo returns when the stream reports its end, that is, when the other side has
                // closed the connection.
                stream.CopyTo(data);
                return data.ToArray();
            }
        }

        private static AssetPageDto ReadAssets(string file)
        {
            // Blank lines are skipped. Each other line is split on ';' and fields 0 to 6 are used
            // as they are, untrimmed. A line with fewer than seven fields throws
            // IndexOutOfRangeException, and extra fields are ignored. EquipType is parsed
            // case-sensitively by enum name or number, and Enum.Parse throws on anything else.
            return new AssetPageDto
            {
                Items = File.ReadAllLines(file).Where(x => x.Trim().Length > 0).Select(x => x.Split(';')).Select(x => new AssetDto
                {
                    EquipType = (EquipmentType)Enum.Parse(typeof(EquipmentType), x[0]),
                    Equipment = x[1],
                    Location = x[2],
                    SamplingPoint = x[3],
                    MfrName = x[4],
                    MfrModel = x[5],
                    Serial = x[6]
                }).ToArray()
            };
        }

        private static void Print(Command cmd)
        {
            foreach (string key in cmd.Keys)
            {
                Console.WriteLine("{0}={1}", key, cmd[key]);
            }
        }

        /// <summary>
        /// Prints a DTO's properties (and the fields of the database rows it holds), one a line.
        /// </summary>
        private static void Print(object value, string indent)
        {
            // A point prints as one "path name=value" line, not by reflection over its members.
            PointDto point = value as PointDto;
            if (point != null)
            {
                Console.WriteLine("{0}{1} {2}={3}", indent, point.Path, point.Name, point.Value);
                return;
            }

            // Only the public properties and fields are printed, in the order GetMembers returns
            // them.
            foreach (MemberInfo member in value.GetType().GetMembers().Where(x => x is PropertyInfo || x is FieldInfo))
            {
                object item = member is PropertyInfo ? ((PropertyInfo)member).GetValue(value, null) : ((FieldInfo)member).GetValue(value);
                // A string is excluded here because it is IEnumerable over its chars. A null item
                // falls through to the last branch and prints with an empty value.
                if (item is IEnumerable && !(item is string))
                {
                    Console.WriteLine("{0}{1}:", indent, member.Name);
                    foreach (object element in (IEnumerable)item)
                    {
                        Print(element, indent + "  ");
                        // The "--" separator splits consecutive rows. Points print as single lines
                        // and get no separator.
                        if (!(element is PointDto))
                        {
                            Console.WriteLine(indent + "  --");
                        }
                    }
                }
                else if (item is AbstractDto)
                {
                    Console.WriteLine("{0}{1}:", indent, member.Name);
                    Print(item, indent + "  ");
                }
                else
                {
                    Console.WriteLine("{0}{1}={2}", indent, member.Name, item);
                }
            }
        }
    }
}
