/*
 * Compiles the Host source into an executable at test time, runs it under socat and reads its
 * output line by line. Host makes channel 1 with interrupts on and channel 2 with them off, starts
 * the broker and prints READY. It then polls channel 1's private command field every 50 ms,
 * printing and resetting each command that is not None, until two have been seen or 200 polls (ten
 * seconds) pass, and finally prints channel 2's command before exiting. The test types "x" and
 * then a carriage return, waiting for the matching line after each.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using com.torrino.dlp;
using BackEnd.Tests.Support;
using Microsoft.CSharp;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// The broker reads keys with Console.ReadKey, which Mono serves from a terminal only: a small host runs the broker
    /// on a socat pty, the test types keys into it and the host prints what the channels were asked to do.
    /// </summary>
    public class InterruptBrokerTests
    {
        /// <summary>
        /// Each channel sits at its own number's index in DLP.Player, so slot 0 holds null.
        /// </summary>
        private const string Host = @"
using System; using System.Collections.Generic; using System.Reflection; using System.Threading;
using com.torrino.common; using com.torrino.config; using com.torrino.dlp; using com.torrino.player;
public static class Host
{
    public static void Main(string[] args)
    {
        GLOBAL.DIRECTORY_SEPERATOR = ""/"";
        var on = new SharedPlayerChannel(new PlayerSettings(1, args[0]) { InterruptEnabled = true });
        var off = new SharedPlayerChannel(new PlayerSettings(2, args[0]));
        DLP.Player = new List<SharedPlayerChannel> { null, on, off };
        var field = typeof(SharedPlayerChannel).GetField(""_channelCommand"", BindingFlags.NonPublic | BindingFlags.Instance);
        new SharedInteruptBroker().Start();
        Console.WriteLine(""READY"");
        for (int seen = 0, i = 0; seen < 2 && i < 200; i++, Thread.Sleep(50))
        {
            var command = (ChannelCommand)field.GetValue(on);
            if (command.Command == PlayerCommands.None) continue;
            Console.WriteLine(""RESULT "" + command.Command + "" "" + string.Join("","", command.Params));
            field.SetValue(on, new ChannelCommand(PlayerCommands.None));
            seen++;
        }
        Console.WriteLine(""OFF "" + ((ChannelCommand)field.GetValue(off)).Command);
        Environment.Exit(0);
    }
}";

        [Fact]
        public void TypedKeysBecomeInterruptRequestsForChannelsWithInterruptsOn()
        {
            using (var root = new TempRoot())
            {
                // The folder of the assembly holding DLP becomes MONO_PATH below, so the host can
                // load the assembly it references.
                string bin = Path.GetDirectoryName(new Uri(typeof(DLP).Assembly.CodeBase).LocalPath);
                // Only the DLP assembly and System.dll are referenced; the executable goes into
                // the temp root and is removed with it.
                var options = new CompilerParameters(new[] { typeof(DLP).Assembly.Location, "System.dll" }, Path.Combine(root.Path, "host.exe"), false) { GenerateExecutable = true };
                CompilerResults compiled = new CSharpCodeProvider().CompileAssemblyFromSource(options, Host);
                Assert.Empty(compiled.Errors);
                // socat joins the test's redirected streams to a new pseudo-terminal in raw mode
                // with no echo, and setsid with ctty makes it the host's controlling terminal.
                var start = new ProcessStartInfo("socat", "- EXEC:\"mono " + options.OutputAssembly + " " + root.Path + "\",pty,setsid,ctty,raw,echo=0")
                {
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true
                };
                start.EnvironmentVariables["MONO_PATH"] = bin;
                // Gives Mono's console a terminal type to read keys through.
                start.EnvironmentVariables["TERM"] = "xterm";
                string output = string.Empty;
                using (var host = Process.Start(start))
                {
                    try
                    {
                        // Reads lines into output until one holds the marker, giving up with false
                        // when a read takes longer than ten seconds or the output ends; output
                        // also serves as the failure text.
                        Func<string, bool> until = marker =>
                        {
                            var read = host.StandardOutput.ReadLineAsync();
                            for (; read.Wait(10000) && read.Result != null; read = host.StandardOutput.ReadLineAsync())
                            {
                                output += read.Result + "\n";
                                if (read.Result.Contains(marker))
                                    return true;
                            }
                            return false;
                        };
                        Assert.True(until("READY"), output);
                        host.StandardInput.Write("x");
                        host.StandardInput.Flush();
                        Assert.True(until("RESULT"), output);
                        // A carriage return is expected to become a ReturnToTimeTable request with
                        // True.
                        host.StandardInput.Write("\r");
                        host.StandardInput.Flush();
                        Assert.True(until("OFF"), output);
                    }
                    finally
                    {
                        // Host exits on its own once it prints OFF; it is killed only if it is
                        // still running after five seconds.
                        if (!host.WaitForExit(5000))
                            host.Kill();
                    }
                }

                Assert.Contains("RESULT InterruptKeyboard x\n", output);
                Assert.Contains("RESULT ReturnToTimeTable True\n", output);
                // Channel 2 has interrupts off, so neither key reaches it and its command stays
                // None.
                Assert.Contains("OFF None", output);
            }
        }
    }
}
