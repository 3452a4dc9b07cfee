/*
 * Loads a text file by trying a list of sources in order and passes the first text it gets to a
 * callback. The sources are a web path, Unity Resources, and a path inside the packaged assets. In
 * play mode, DownloadLoop runs each source's coroutine through the downloaders map. Each loader
 * writes the shared fileContent field, and the loop checks that field after the loader finishes.
 * Outside play mode only Resources is read, synchronously. FinishDownload clears fileContent and
 * the downloading flag, and calls to DownloadFile that arrive while the flag is set are ignored.
 */
using PlanetWars;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class DownloadHelper
{
    public enum Source
    {
        GoogleDrive,
        Resources,
        StreamingAssets,
    }

    private readonly string _localPath;
    private readonly string _wwwPath;
    private readonly string _wwwParameters;
    private readonly string _streamingAssetsLoadPath;
    private string fileContent;
    private bool downloading;
    private List<Source> _order;
    private Dictionary<Source, Func<IEnumerator>> downloaders;


    public DownloadHelper(string localPath, string wwwPath, List<Source> order, string wwwParameters = null)
    {
        _localPath = localPath;
        _wwwPath = wwwPath;
        _wwwParameters = wwwParameters;
        _order = order;
        _streamingAssetsLoadPath = string.Format("jar:file://{0}!/assets/{1}", Application.dataPath, localPath);
        // All three enum values are mapped, so any Source in _order resolves at the lookup in
        // DownloadLoop. A source listed twice in _order is simply tried twice.
        downloaders = new Dictionary<Source, Func<IEnumerator>>
        {
            { Source.GoogleDrive, DownloadFromGoogleDrive },
            { Source.Resources, LoadFromResources },
            { Source.StreamingAssets, DownloadFromStreamingAssets },
        };
    }

    public void DownloadFile(Action<string, Source, string> onComplited)
    {
        if (downloading == true)
            return;

        if (Application.isPlaying)
            DelayedProcess.RunCoroutine(DownloadLoop(onComplited));
        else
            EditorDownload(onComplited);
    }

    private void EditorDownload(Action<string, Source, string> onComplited)
    {
        downloading = true;
        var file = Resources.Load<TextAsset>(_localPath);
        fileContent = file == null ? null : file.text;
        // The error text is non-null only when no TextAsset was found, so an empty file still
        // counts as success.
        onComplited(fileContent, Source.Resources, fileContent == null ? "Error, see log to more information" : null);
        FinishDownload();
    }

    private IEnumerator LoadFromResources()
    {
        var request = Resources.LoadAsync(_localPath);
        yield return request;
        var targetFile = request.asset as TextAsset;
        fileContent = targetFile == null ? null : targetFile.text;
        // The TextAsset is unloaded after its text has been copied into fileContent.
        Resources.UnloadAsset(targetFile);
    }

    private IEnumerator DownloadFromStreamingAssets()
    {
        // Yielding the nested coroutine makes DownloadLoop wait until AsyncReadFile has set
        // fileContent.
        yield return DelayedProcess.RunCoroutine(AsyncReadFile(_streamingAssetsLoadPath));
    }

    private IEnumerator DownloadFromGoogleDrive()
    {
        // For _wwwPath "base" and parameters "export?format=txt" this gives
        // "base/export?format=txt". A null parameter gives "base/".
        var path = string.Format("{0}/{1}", _wwwPath, _wwwParameters);
        yield return DelayedProcess.RunCoroutine(AsyncReadFile(path));
    }

    private IEnumerator DownloadLoop(Action<string, Source, string> onComplited)
    {
        downloading = true;

        foreach (var source in _order)
        {
            var method = downloaders[source];
            yield return DelayedProcess.RunCoroutine(method());

            // Only null marks a failed source, so an empty string ends the loop as a success.
            if (fileContent == null)
                Debug.LogErrorFormat("DOWNLOAD HELPER - Error during download file from {0}", source);
            else
            {
                // The callback runs before FinishDownload, so downloading is still true and a
                // DownloadFile call made from inside it is ignored.
                onComplited(fileContent, source, null);
                FinishDownload();
                Debug.LogFormat("<color=blue>DOWNLOAD HELPER - File has been downloaded successfully from {0}</color>\n", source);
                yield break;
            }
        }

        // _order must hold at least one source, since Last() throws on an empty list. On failure
        // the callback reports the last source tried.
        onComplited(null, _order.Last(), "Error, see log to more information");
        FinishDownload();
    }

    private IEnumerator AsyncReadFile(string path)
    {
        var www = new WWW(path);

        yield return www;

        // A null or empty error both count as success.
        if (www.error == null || www.error == string.Empty)
        {
            fileContent = www.text;
        }
        else
        {
            Debug.LogErrorFormat("DOWNLOAD HELPER -WWW [{0}] download error: {1}", path, www.error);
            fileContent = null;
        }
        www.Dispose();
    }

    private void FinishDownload()
    {
        fileContent = null;
        downloading = false;
    }
}
