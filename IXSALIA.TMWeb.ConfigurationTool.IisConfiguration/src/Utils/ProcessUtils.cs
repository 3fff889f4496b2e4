using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Utils
{
    public static class ProcessUtils
    {
        /// <summary>
        /// Output is redirected, so the caller must read StandardOutput or the child may block once
        /// the pipe buffer fills.
        /// </summary>
        public static Process StartProcessWithNoWindow(FileInfo filename, string arguments)
        {
            var startInfo = new ProcessStartInfo
            {
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                RedirectStandardOutput = true,
                UseShellExecute = false,
                FileName = filename.FullName,
                Arguments = arguments,
            };

            return Process.Start(startInfo);
        }

        /// <summary>
        /// UseShellExecute is required here so the child gets a visible console window; output
        /// cannot be redirected in this mode.
        /// </summary>
        public static Process StartProcessWithCliWindow(FileInfo filename, string arguments)
        {
            var startInfo = new ProcessStartInfo
            {
                CreateNoWindow = false,
                WindowStyle = ProcessWindowStyle.Normal,
                RedirectStandardOutput = false,
                UseShellExecute = true,
                FileName = filename.FullName,
                Arguments = arguments,
            };

            return Process.Start(startInfo);
        }

        /// <summary>
        /// Wait until given process is terminated.
        /// </summary>
        public static Task WaitForExitAsync(this Process process, CancellationToken cancellationToken = default(CancellationToken))
        {
            var tcs = new TaskCompletionSource<object>();
            // Exited is raised only when EnableRaisingEvents is set before the process ends.
            process.EnableRaisingEvents = true;
            // If the process has already exited before the handler is attached, Exited may never
            // fire, so HasExited is checked after attaching.
            process.Exited += (sender, args) => tcs.TrySetResult(null);
            if (process.HasExited)
            {
                tcs.TrySetResult(null);
            }
            if (cancellationToken != default(CancellationToken))
            {
                // The task may already have completed, so cancellation only tries to cancel it.
                cancellationToken.Register(() => tcs.TrySetCanceled());
            }

            return tcs.Task;
        }
    }
}
