/*
 * Reads a resource named by a Uri, over the network for http(s) addresses or from disk for file
 * addresses, and reports its size or version tag. Download opens the stream and takes the length.
 * It then lets onStart choose the writer for each block, falling back to appending to path.
 * Finally it reports cumulative progress and calls onComplete. Every network call uses the one
 * static HttpClient and blocks the caller until it returns.
 */
using System;
using System.IO;
using System.Net.Http;

namespace LYPUtils
{
    /// <summary>
    /// 下载：http(s)地址经网络，file地址读本机文件
    /// </summary>
    public static class DownloadCore
    {
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// 资源的大小，取不到时为-1
        /// </summary>
        public static long GetFileSize(Uri uri)
        {
            if (uri.IsFile)
                return File.Exists(uri.LocalPath) ? new FileInfo(uri.LocalPath).Length : -1;
            // A HEAD request fetches headers only, so nothing is downloaded just to learn the
            // size.
            using (var response = client.Send(new HttpRequestMessage(HttpMethod.Head, uri)))
            {
                return response.Content.Headers.ContentLength ?? -1;
            }
        }

        /// <summary>
        /// 资源的ETag（本机文件为其修改时间），取不到时为空
        /// </summary>
        public static string GetWebEtag(string url)
        {
            var uri = new Uri(url);
            if (uri.IsFile)
                return File.Exists(uri.LocalPath) ? File.GetLastWriteTimeUtc(uri.LocalPath).Ticks.ToString() : "";
            using (var response = client.Send(new HttpRequestMessage(HttpMethod.Head, uri)))
            {
                return response.Headers.ETag?.Tag ?? "";
            }
        }

        /// <summary>
        /// 下载：onStart得到内容流和长度，返回写入每块内容的方法；onProgress得到已下载的字节数；完成后执行onComplete
        /// </summary>
        public static void Download(Uri uri, string path, Action onComplete, Action<long> onProgress, Func<Stream, long, Action<byte[]>> onStart)
        {
            // Result waits synchronously for the network stream. A missing local file throws here,
            // and onComplete is then never reached.
            using (var stream = uri.IsFile ? File.OpenRead(uri.LocalPath) : client.GetStreamAsync(uri).Result)
            {
                // For http(s) this is a second request, a HEAD, and gives -1 when the server omits
                // Content-Length.
                var length = uri.IsFile ? new FileInfo(uri.LocalPath).Length : GetFileSize(uri);
                // When onStart is null or returns null, blocks are appended to path, so an
                // existing file there grows rather than being replaced.
                var write = onStart?.Invoke(stream, length) ?? (bytes => FileHelper.WriteBuffer(path, bytes));
                var buffer = new byte[81920];
                long position = 0;
                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    // Each block is a fresh array sized to the bytes read, so the writer may keep
                    // it while buffer is reused.
                    var block = new byte[read];
                    Array.Copy(buffer, block, read);
                    write(block);
                    position += read;
                    // position is cumulative: blocks of 81920 and 18080 bytes report 81920, then
                    // 100000.
                    onProgress?.Invoke(position);
                }
            }
            onComplete?.Invoke();
        }
    }
}
