/*
 * Runs queued downloads one at a time on a thread-pool task. Update polls the task each frame;
 * when it finishes, the job's callback runs on the main thread and the next job may start in the
 * same frame. StartService and StopService only control whether new jobs start; a job already
 * running still finishes and reports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Sword;

namespace StarCraft.Download
{
    /// <summary>
    /// Downloads queued files one at a time on a worker thread while the service runs; each
    /// task's callback runs on the main thread, in Update.
    /// </summary>
    public class DownloadMgr : SingletonMonoBehaviour<DownloadMgr>
    {
        /// <summary>
        /// One client is shared by all downloads, and a request that runs past 30 seconds is
        /// cancelled.
        /// </summary>
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private Queue<DownloadTask> waiting = new Queue<DownloadTask>();
        private DownloadTask running;
        private Task worker;
        private bool isRunning;

        public void StartService()
        {
            isRunning = true;
        }

        public void StopService()
        {
            isRunning = false;
        }

        public void AsyncDownload(string url, string localPath, Action<DownloadTask> onFinish)
        {
            AsyncDownload(url, localPath, null, onFinish);
        }

        public void AsyncDownload(string url, string localPath, string md5, Action<DownloadTask> onFinish)
        {
            waiting.Enqueue(new DownloadTask { url = url, localPath = localPath, md5 = md5, onFinish = onFinish });
        }

        void Update()
        {
            if (running != null)
            {
                if (!worker.IsCompleted)
                {
                    return;
                }
                DownloadTask done = running;
                // Cleared before the callback so that the start check below can begin the next job
                // in this same Update.
                running = null;
                if (done.onFinish != null)
                {
                    done.onFinish(done);
                }
            }
            if (isRunning && waiting.Count > 0)
            {
                running = waiting.Dequeue();
                DownloadTask task = running;
                worker = Task.Run(() => Download(task));
            }
        }

        private static void Download(DownloadTask task)
        {
            try
            {
                // Blocks the worker on each Result and holds the whole body in memory before
                // writing the file.
                using (HttpResponseMessage response = client.GetAsync(task.url).Result)
                {
                    response.EnsureSuccessStatusCode();
                    byte[] bytes = response.Content.ReadAsByteArrayAsync().Result;
                    task.fileLength = response.Content.Headers.ContentLength ?? bytes.Length;
                    FileHelper.CheckDirExistsForFile(task.localPath);
                    File.WriteAllBytes(task.localPath, bytes);
                    task.receivedLength = bytes.Length;
                }
                task.status = DownloadStatus.Complete;
            }
            catch (AggregateException ex)
            {
                // Result wraps failures in AggregateException; a TaskCanceledException inside it
                // is how the client reports its timeout.
                task.errorCode = ex.InnerException is TaskCanceledException ? DownloadError.Timeout : DownloadError.NetworkDisconnect;
            }
            catch (HttpRequestException)
            {
                // EnsureSuccessStatusCode throws this unwrapped for non-success status codes.
                task.errorCode = DownloadError.NetworkDisconnect;
            }
            catch (Exception)
            {
                // Covers other failures, such as a failed file write; on any failure only
                // errorCode is set.
                task.errorCode = DownloadError.Unknown;
            }
        }
    }
}
