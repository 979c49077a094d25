using System.IO.Ports;
using Xunit;

namespace BPLOT_BUILDER.Tests
{
    public class PRINTTests
    {
        // 印刷ダイアログのデータビットは、どれを選んでもシリアルポートが受け付ける
        [Fact]
        public void every_dataBits_entry_is_accepted_by_the_port()
        {
            var print = new PRINT("test.out");
            foreach (var bits in print.dataBits)
            {
                // DataBits throws ArgumentOutOfRangeException for values outside 5 to 8, which
                // fails the test.
                new SerialPort().DataBits = bits;
            }
        }
    }
}
