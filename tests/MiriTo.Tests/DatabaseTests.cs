using System.IO;
using System.Text;
using MiriTo.Common;
using Xunit;

namespace MiriTo.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public void FirstOpenCreatesAnEncryptedDatabase()
        {
            Device.Reset();
            Device.Open(false);

            byte[] head = new byte[16];
            using (FileStream file = File.OpenRead(FlashFx.DatabasePath))
                file.Read(head, 0, head.Length);
            Assert.NotEqual("SQLite format 3\0", Encoding.ASCII.GetString(head));
        }
    }
}
