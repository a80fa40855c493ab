/*
 * Runs the provider exe under mono and writes four calls to its standard input. The first Connect
 * lacks Uri and prints an ERROR line with the HResult and message, after which the loop goes on to
 * the next lines. The process exits with code 0 once its input is closed.
 */
using System;
using Xunit;

namespace CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void ExeAnswersEachCallOnItsInput()
        {
            using (var process = MonoProcess.Start("CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.exe", ""))
            {
                process.StandardInput.Write("Connect x Timeout=5\nConnect x Uri=http://127.0.0.1:1/\nGet @MAKER_NAME\nDisconnect\n");
                process.StandardInput.Close();
                // Each answer is one Console.WriteLine line, so the output is split on
                // Environment.NewLine.
                var lines = process.StandardOutput.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                process.WaitForExit();

                Assert.Equal(new[] { "ERROR 0x80110001 The \"Uri\" option is required.", "OK", "ZENTAREL", "OK" }, lines);
                Assert.Equal(0, process.ExitCode);
            }
        }
    }
}
