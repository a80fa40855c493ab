/*
 * Starts an exe from the test output folder under mono with standard input and output redirected,
 * so a test can write calls to the program, close its input and read its answer lines.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Tests
{
    internal static class MonoProcess
    {
        /// <summary>
        /// 試験の出力フォルダにある exe を mono で起動する。標準入出力はリダイレクトする。
        /// </summary>
        public static Process Start(string exe, string arguments)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe);
            // The path is quoted so that a base folder containing spaces stays one argument;
            // redirecting a process's streams needs UseShellExecute set to false.
            return Process.Start(new ProcessStartInfo("mono", $"\"{path}\" {arguments}")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            });
        }
    }
}
