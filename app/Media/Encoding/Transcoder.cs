/*
 * OblaRo.Media.Encoding (the program's own video cut-and-join library, missing from the source).
 * Transcoder does the work by running the system's ffmpeg:
 * - Convert cuts and encodes one source into one output file and returns when ffmpeg has finished,
 *   raising ConvertProgressEvent at its start and as the encoded time grows (a handler may set Cancel to stop ffmpeg,
 *   after which Convert throws OperationCanceledException) and ConversionCompleteEvent at the end.
 * - Concatenate joins files of the same format one after the other into one file without re-encoding.
 * A failing ffmpeg run throws an exception carrying ffmpeg's error text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using OblaRo.Media.Encoding.Model;
using OblaRo.Media.Encoding.Options;

namespace OblaRo.Media.Encoding
{
    public class ConvertProgressEventArgs : EventArgs
    {
        public ConvertProgressEventArgs(TimeSpan processedDuration)
        {
            ProcessedDuration = processedDuration;
        }

        /// <summary>Length of the output encoded so far.</summary>
        public TimeSpan ProcessedDuration { get; private set; }

        /// <summary>Set by a handler to stop the conversion.</summary>
        public bool Cancel { get; set; }
    }

    public class ConversionCompleteEventArgs : EventArgs
    {
    }

    public class Transcoder : IDisposable
    {
        private const string FFMPEG = "ffmpeg";

        private Process m_process = null;

        public event EventHandler<ConvertProgressEventArgs> ConvertProgressEvent;
        public event EventHandler<ConversionCompleteEventArgs> ConversionCompleteEvent;

        public void Convert(MediaFile input, MediaFile output, ConversionOptions options)
        {
            StringBuilder sbArgs = new StringBuilder();

            if (options != null && options.Seek.HasValue)
                sbArgs.AppendFormat(CultureInfo.InvariantCulture, "-ss {0:0.000} ", options.Seek.Value.TotalSeconds);
            sbArgs.AppendFormat("-i {0} ", Quote(input.Filename));
            if (options != null && options.MaxDuration.HasValue)
                sbArgs.AppendFormat(CultureInfo.InvariantCulture, "-t {0:0.000} ", options.MaxDuration.Value.TotalSeconds);
            if (options != null && options.VideoCodec.HasValue)
                sbArgs.Append(options.VideoCodec.Value == VideoCodec.mpeg1 ? "-c:v mpeg1video " : "-c:v wmv2 ");
            if (options != null && options.VideoBitRate.HasValue)
                sbArgs.AppendFormat(CultureInfo.InvariantCulture, "-b:v {0}k ", options.VideoBitRate.Value);
            sbArgs.Append(Quote(output.Filename));

            Run(sbArgs.ToString(), output.Filename);
        }

        public void Concatenate(IEnumerable<string> inputFiles, string strOutputFile, bool bOverwrite)
        {
            string strListFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");

            try
            {
                // concat demuxer list: one "file '<path>'" line a part, quotes escaped as '\''
                StringBuilder sbList = new StringBuilder();
                foreach (string strFile in inputFiles)
                    sbList.AppendFormat("file '{0}'\n", ToLocalPath(Path.GetFullPath(strFile)).Replace("'", "'\\''"));
                File.WriteAllText(strListFile, sbList.ToString());

                if (!bOverwrite && File.Exists(strOutputFile))
                    throw new IOException("The output file exists already: " + strOutputFile);

                Run("-f concat -safe 0 -i " + Quote(strListFile) + " -c copy " + Quote(strOutputFile), strOutputFile);
            }
            finally
            {
                try { File.Delete(strListFile); } catch {}
            }
        }

        public void Dispose()
        {
            Kill();
        }

        private void Run(string strArgs, string strOutputFile)
        {
            StringBuilder sbErrors = new StringBuilder();
            bool bCancelled = false;

            ProcessStartInfo startInfo = new ProcessStartInfo(FFMPEG, "-y -nostdin -hide_banner -loglevel error -nostats -progress pipe:1 " + strArgs);
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;

            // a handler may cancel before ffmpeg starts
            if (OnProgress(TimeSpan.Zero))
                throw new OperationCanceledException();

            m_process = new Process();
            m_process.StartInfo = startInfo;
            m_process.ErrorDataReceived += delegate(object sender, DataReceivedEventArgs e)
            {
                if (e.Data != null)
                    lock (sbErrors) sbErrors.AppendLine(e.Data);
            };
            m_process.Start();
            m_process.BeginErrorReadLine();

            // -progress writes blocks of key=value lines, each ended by "progress=continue" (or
            // "progress=end" once finished, which is reported by ConversionCompleteEvent instead);
            // out_time is the length encoded so far
            string strLine;
            TimeSpan processed = TimeSpan.Zero;
            while ((strLine = m_process.StandardOutput.ReadLine()) != null)
            {
                TimeSpan outTime;
                if (strLine.StartsWith("out_time=") && TimeSpan.TryParse(strLine.Substring(9), CultureInfo.InvariantCulture, out outTime))
                    processed = outTime;
                else if (strLine == "progress=continue" && OnProgress(processed))
                {
                    bCancelled = true;
                    Kill();
                    break;
                }
            }
            m_process.WaitForExit();
            int iExitCode = m_process.ExitCode;
            m_process.Dispose();
            m_process = null;

            if (bCancelled)
            {
                try { File.Delete(ToLocalPath(strOutputFile)); } catch {}
                throw new OperationCanceledException();
            }
            if (iExitCode != 0)
            {
                lock (sbErrors)
                    throw new Exception(String.Format("ffmpeg failed (exit code {0}): {1}", iExitCode, sbErrors.ToString().Trim()));
            }

            if (ConversionCompleteEvent != null)
                ConversionCompleteEvent(this, new ConversionCompleteEventArgs());
        }

        private bool OnProgress(TimeSpan processed)
        {
            ConvertProgressEventArgs args = new ConvertProgressEventArgs(processed);

            if (ConvertProgressEvent != null)
                ConvertProgressEvent(this, args);
            return args.Cancel;
        }

        private void Kill()
        {
            try
            {
                if (m_process != null && !m_process.HasExited)
                    m_process.Kill();
            }
            catch {}
        }

        // The program builds paths with "\" separators; ffmpeg on a Unix system needs "/".
        private static string ToLocalPath(string strPath)
        {
            return (Path.DirectorySeparatorChar == '/') ? strPath.Replace('\\', '/') : strPath;
        }

        private static string Quote(string strPath)
        {
            return "\"" + ToLocalPath(strPath).Replace("\"", "\\\"") + "\"";
        }
    }
}
