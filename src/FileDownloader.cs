/*
 * Downloads a URL into a caller-supplied Stream on a coroutine, in ranged chunks when the server
 * answers with a Content-Range header. BeginDownload stores the URL and stream, then starts
 * Download. Download first probes with a two-byte range: a Content-Range reply gives the total
 * size and drives the chunk loop, and otherwise the file is fetched whole in one request.
 * Progress, error and completion live in fields that the getters expose for polling, and on
 * failure error is set while finished stays false.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class FileDownloader : MonoBehaviour {

    /// <summary>
    /// Size of each ranged request, 8,388,608 bytes; GetProgress also uses it to estimate how much
    /// of the in-flight chunk has arrived.
    /// </summary>
    public const int CACHE_SIZE = 8*1024*1024;

    public const string HEADER_CONTENT_RANGE = "CONTENT-RANGE";
    public const string HEADER_RANGE = "Range";

    private string url;
    private Stream outStream;

    private string error;
    private bool finished = false;
    private int downloadedBytes = 0;
    private int totalBytes = 0;
    private WWW downloadWWW = null;

    private bool HaveContentRangeHeader(Dictionary<string, string> headers) {
        return headers != null && headers.ContainsKey(HEADER_CONTENT_RANGE);
    }

    /// <summary>
    /// Takes the text after the last '/' of a value such as "bytes 0-1/5000", giving 5000; returns
    /// -1 when the header is absent.
    /// </summary>
    private int GetResponseTotalLength(Dictionary<string, string> headers) {
        if (!headers.ContainsKey(HEADER_CONTENT_RANGE)) {
            return -1;
        }

        string length = headers[HEADER_CONTENT_RANGE];
        string[] words = length.Split('/');
        int totalLen = int.Parse(words[words.Length - 1]);
        return totalLen;
    }

    private void MakeRangeHeader(Hashtable headers, int from, int to) {
        string rangeStr = string.Format("bytes={0}-{1}", from, to);
        headers[HEADER_RANGE] = rangeStr;
    }

    private IEnumerator Download() {
        Hashtable headers = new Hashtable();
        headers.Clear();
        // Requests only bytes 0-1, so the reply's Content-Range reveals the total length without
        // downloading the whole file.
        MakeRangeHeader(headers, 0, 1);

        WWW www = new WWW(url, null, headers);
        yield return www;

        if (www.error != null) {
            error = www.error;
            yield break;
        }

        // Without Content-Range the range was not honoured, so the file is fetched whole in one
        // request; totalBytes stays 0 here, so GetProgress reports 0 for this path.
        if (!HaveContentRangeHeader(www.responseHeaders)) {
            www = new WWW(url);
            yield return www;

            if (www.error != null) {
                error = www.error;
                yield break;
            }

            outStream.Write(www.bytes, 0, www.bytes.Length);
            finished = true;
            yield break;
        }

        int totalBytes = GetResponseTotalLength(www.responseHeaders);
        if (totalBytes < 0) {
            error = "bad file length";
            yield break;
        }

        this.totalBytes = GetResponseTotalLength(www.responseHeaders);
        downloadedBytes = 0;

        while (downloadedBytes < this.totalBytes) {
            // Inclusive end of the next range, capped at the last byte; for 20,000,000 bytes the
            // ranges are 0-8388607, 8388608-16777215 and 16777216-19999999.
            int to = Mathf.Min(downloadedBytes + CACHE_SIZE - 1, this.totalBytes - 1);

            headers.Clear();
            MakeRangeHeader(headers, downloadedBytes, to);
            downloadWWW = new WWW(url, null, headers);

            yield return downloadWWW;
            if (downloadWWW.error != null) {
                error = downloadWWW.error;
                yield break;
            }

            // Seek writes each chunk at its offset, so the ranged path needs a seekable stream;
            // downloadedBytes then advances by the bytes actually received.
            outStream.Seek(downloadedBytes, SeekOrigin.Begin);
            outStream.Write(downloadWWW.bytes, 0, downloadWWW.bytes.Length);
            downloadedBytes += downloadWWW.bytes.Length;
        }

        finished = true;
        downloadWWW = null;
    }

    public bool HaveFinished() {
        return finished;
    }

    public string GetError() {
        return error;
    }

    public int GetDownloadedBytes() {
        return downloadedBytes;
    }

    public int GetTotalBytes() {
        return totalBytes;
    }

    public float GetProgress() {
        if (totalBytes <= 0) {
            return 0;
        }

        if (finished) {
            return 1;
        }

        int downloadedBytes = this.downloadedBytes;
        if (downloadWWW != null) {
            // Adds the in-flight request's progress, scaled by a full chunk, as an estimate of its
            // bytes.
            downloadedBytes += (int)(downloadWWW.progress * CACHE_SIZE);
        }

        return (float)downloadedBytes / (float)totalBytes;
    }

    public void BeginDownload(string url, Stream outStream) {
        this.url = url;
        this.outStream = outStream;
        StartCoroutine(Download());
    }
}
