/*
 * Drives the PC-sync host end to end through the example client on Address. Each test resets and
 * reopens the device database, then starts the host in TCP mode. Ask sends one command and checks
 * the reply's envelope. Receive reads a DTO from the data port a successful reply names. Import
 * uploads a DTO and polls its status until the import ends. Dispose stops the host and removes
 * what the test created.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MiriTo.Common.BusinessObjects;
using MiriTo.Common.Helpers;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Host;
using MiriTo.Host.BusinessObjects;
using MiriTo.Host.Dto;
using MiriTo.Infrastructure.Calculations;
using Xunit;
using Client = MiriTo.HostClient.Program;

namespace MiriTo.Tests
{
    /// <summary>
    /// The PC-sync host started as the program starts it, over the device's database, asked by the
    /// example client on the address of the device's link (the RNDIS stand-in's: this machine's
    /// first IPv4 address).
    /// </summary>
    [Collection("Device")]
    public class HostTests : IDisposable
    {
        private const string Folder = @"\Temp\HostTests";
        /// <summary>
        /// Recorded before any test runs so that Dispose deletes the whole \Temp only when this
        /// class created it.
        /// </summary>
        private readonly bool temp = Directory.Exists(@"\Temp");
        private static readonly string Address = MiriTo.Host.Helpers.Rndis.CurrentIpAddress;

        public HostTests()
        {
            Device.Reset();
            Device.Open(false);
            Directory.CreateDirectory(Folder);
            // Set before Start: the UDP test shows that Start follows the mode in force, and
            // TcpAuto is what opens the command port these tests use.
            AppConf.PCSyncMode = PCSyncMode.TcpAuto;
            PCSyncHost.Start();
        }

        public void Dispose()
        {
            PCSyncHost.Stop();
            // If \Temp existed beforehand only the test folder goes; otherwise \Temp is deleted
            // along with it.
            Directory.Delete(temp ? Folder : @"\Temp", true);
        }

        private static Command Ask(string method, params string[] keys)
        {
            // Every request carries TaskId 7, so Ask can check that the reply echoes it.
            Command cmd = new Command2 { { "Get", method }, { "TaskId", "7" } };
            // The keys come in name/value pairs, e.g. ("FileName", path) sets cmd["FileName"] =
            // path. An odd count makes keys[i + 1] throw.
            for (int i = 0; i < keys.Length; i += 2)
                cmd[keys[i]] = keys[i + 1];
            Command ack = Client.Request(Address, cmd);
            // Each reply must be protocol 2 and echo the task id, whether it reports success or
            // failure.
            Assert.Equal("2", ack["Protocol"]);
            Assert.Equal("7", ack["TaskId"]);
            return ack;
        }

        private static T Receive<T>(Command ack) where T : AbstractDto, new()
        {
            Assert.True(ack.IsSuccess);
            T dto = new T();
            // The payload is fetched from the data port given in the ack and read with Unicode
            // strings, matching how the DTO is written.
            dto.Read(new BinaryReader(new MemoryStream(Client.Download(Address, ack.TcpPort)), Encoding.Unicode));
            return dto;
        }

        private static void WaitFor(Func<bool> done)
        {
            // At most 100 polls of 50 ms, about five seconds. The last check asserts, so a timeout
            // fails the test.
            for (int i = 0; i < 100 && !done(); i++)
                Thread.Sleep(50);
            Assert.True(done());
        }

        [Fact]
        public void StatusFileInfoAndDirectoryItems()
        {
            File.WriteAllText(Folder + @"\a.txt", "device file");
            Directory.CreateDirectory(Folder + @"\sub");

            Command status = Ask("DeviceStatus");
            Assert.Equal("Success", status["Ack"]);
            Assert.Equal(AppConf.Guid, status["Guid"]);
            // Commands are taken on the link's address alone, not from another interface.
            if (Address != "127.0.0.1")
                Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", NetConfig.TcpCmdPort));

            Command info = Ask("FileInfo", "FileName", Folder + @"\a.txt");
            Assert.Equal(MD5Helper.GetMD5Hash(Folder + @"\a.txt"), info["MD5"]);
            // "device file" is 11 ASCII characters, and WriteAllText writes them as 11 bytes.
            Assert.Equal("11", info["FileLength"]);

            Command items = Ask("DeviceDirectoryItems", "PathName", Folder);
            // Directories and files are numbered separately, each starting at 1.
            Assert.Equal(Folder + @"\sub", items["Directory1"]);
            Assert.Equal(Folder + @"\a.txt", items["File1"]);
        }

        [Fact]
        public void FilesCopyToAndFromTheDeviceOnDataPorts()
        {
            // 200000 bytes whose values run 0 to 255 and repeat, since the cast keeps only the low
            // byte.
            byte[] data = Enumerable.Range(0, 200000).Select(x => (byte)x).ToArray();
            string name = Folder + @"\pc.bin";

            Command to = Ask("CopyFileToDevice", "FileName", name);
            Client.Upload(Address, to.TcpPort, data);
            // The device finishes writing after the upload returns, so the test waits until the
            // file reaches its full length.
            WaitFor(() => File.Exists(name) && new FileInfo(name).Length == data.Length);
            // A second copy onto a name that already exists is refused.
            Assert.False(Ask("CopyFileToDevice", "FileName", name).IsSuccess);

            Command from = Ask("CopyFileFromDevice", "FileName", name);
            Assert.Equal(MD5Helper.GetMD5Hash(new MemoryStream(data)), from["MD5"]);
            Assert.Equal(data, Client.Download(Address, from.TcpPort));
        }

        [Fact]
        public void ProbeAssetPageAndAssetTableCarryTheSavedMeasurement()
        {
            AppData data = Samples.OilRun();
            Calc.Oil();
            Database.Instance.SaveAppData();

            // A DateTime of 1 tick takes in every saved probe, so the page holds just the one
            // saved above.
            ProbeAssetPageDto page = Receive<ProbeAssetPageDto>(Ask("ProbeAssetPage", "DateTime", "1"));
            ProbeAssetDto probe = page.Items.Single();
            Assert.Equal(data.id, probe.Id);
            Assert.Equal(MeasType.Oil, probe.MeasType);
            Assert.Equal("after repair", probe.Comment);
            Assert.Equal(new[] { "T1", "North yard", "Bottom valve", "Maker", "M-40", "SN-7" },
                new[] { probe.Asset.Equipment, probe.Asset.Location, probe.Asset.SamplingPoint, probe.Asset.MfrName, probe.Asset.MfrModel, probe.Asset.Serial });
            Assert.Equal(data.resultData.conc.hydrogen, probe.Points.Single(x => x.Path == "res" && x.Name == "hydrogen").Value);
            Assert.Equal(50, probe.Points.Single(x => x.Path == "limits|caution" && x.Name == "hydrogen").Value);
            // Asking from the probe's own timestamp returns nothing, so that probe lies outside
            // the page that starts at its time.
            Assert.Empty(Receive<ProbeAssetPageDto>(Ask("ProbeAssetPage", "DateTime", probe.Timestamp.Ticks.ToString())).Items);

            AssetTableDto table = Receive<AssetTableDto>(Ask("AssetTable"));
            Assert.Equal(probe.Asset.Id, table.Asset.Single().id);
            Assert.Equal("North yard", table.Location.Single().name);
        }

        [Fact]
        public void ImportedAssetsAndProbesAreStored()
        {
            AssetPageDto assets = new AssetPageDto { Items = new[]
            {
                new AssetDto { EquipType = EquipmentType.TapChanger, Equipment = "TC1", Location = "South yard", SamplingPoint = "Top valve", MfrName = "Other maker", MfrModel = "X-1", Serial = "SN-9" }
            } };
            Assert.Equal("Success", Import("AssetPageDto", Client.ToBytes(assets)));
            AssetDto stored = Receive<AssetPageDto>(Ask("AssetPage", "Id", "0")).Items.Single();
            Assert.Equal(new[] { "TC1", "South yard", "X-1" }, new[] { stored.Equipment, stored.Location, stored.MfrModel });
            Assert.Equal(EquipmentType.TapChanger, stored.EquipType);

            // A page taken from one device goes into another (a fresh database) with its asset.
            Samples.OilRun();
            Calc.Oil();
            Database.Instance.SaveAppData();
            Command ack = Ask("ProbeAssetPage", "DateTime", "1");
            // The raw page bytes are kept so they can be imported after the database is replaced
            // by a fresh one.
            byte[] page = Client.Download(Address, ack.TcpPort);
            float hydrogen = AppData.Instance.resultData.conc.hydrogen;
            Device.Reset();
            Device.Open(false);
            Assert.Equal("Success", Import("ProbeAssetPageDto", page));
            // Importing the same page twice must still leave a single probe, which Single below
            // checks.
            Assert.Equal("Success", Import("ProbeAssetPageDto", page));

            ProbeAssetDto probe = Receive<ProbeAssetPageDto>(Ask("ProbeAssetPage", "DateTime", "1")).Items.Single();
            Assert.Equal("SN-7", probe.Asset.Serial);
            Assert.Equal(hydrogen, probe.Points.Single(x => x.Path == "res" && x.Name == "hydrogen").Value);
        }

        private static string Import(string type, byte[] dto)
        {
            Command ack = Ask("ImportDto", "Type", type);
            Client.Upload(Address, ack.TcpPort, dto);
            string state = null;
            // State holds the reply of the latest poll. Polling stops once it is neither None nor
            // Progress, and that final state is returned.
            WaitFor(() => (state = Ask("StatusDto", "Id", ack["Id"])["Ack"]) != "None" && state != "Progress");
            return state;
        }

        [Fact]
        public void CommandsWithoutTheirKeysFail()
        {
            Command info = Ask("FileInfo");
            Assert.Equal("Failure", info["Ack"]);
            Assert.Equal("Error|NoFileFound", info["Error"]);
            Assert.Equal("Failure", Ask("AssetPage")["Ack"]);
            Assert.Equal("Failure", Ask("ImportDto", "Type", "Other")["Ack"]);
            // An unknown import id reports None rather than Failure.
            Assert.Equal("None", Ask("StatusDto", "Id", "-1")["Ack"]);
            // A command with no Get at all is answered with Unknown.
            Assert.Equal("Unknown", Client.Request(Address, new Command2())["Ack"]);
        }

        [Fact]
        public async Task UdpModeOpensNoCommandPortAndBroadcastsTheStatus()
        {
            // Broadcasts go to loopback so the listener on this machine receives them.
            NetConfig.BroadcastIP = "127.0.0.1";
            Assert.True(Ask("DeviceStatus").IsSuccess);
            AppConf.PCSyncMode = PCSyncMode.Udp;
            PCSyncHost.Start();
            Assert.True(PCSyncHost.IsReady);
            Assert.Throws<SocketException>(() => new TcpClient(Address, NetConfig.TcpCmdPort));

            // The listener is started and given 500 ms to bind before the broadcast is sent;
            // otherwise the datagram could be lost.
            Task<Command> listen = Task.Run(() => Client.Listen(5));
            Thread.Sleep(500);
            UdpHost.SendDeviceStatusBroadcast();
            Assert.Equal(AppConf.Guid, (await listen)["Guid"]);
        }
    }
}
