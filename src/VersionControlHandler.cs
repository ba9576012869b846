/*
 * Shows an animated checking message, then fetches the start of a web page on a background task
 * while frames keep running. If the marker text is found in what came back, the title scene loads;
 * otherwise an error box appears. Closing that box loads the title scene as well, so the game goes
 * on either way.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VersionControlHandler : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI versionCheckerText;
    [SerializeField] GameObject errorPopupBox;
    [SerializeField] GameObject background;
    [SerializeField] GameObject versionControlSceneCanvas;
    [SerializeField] Sprite standardBG;
    [SerializeField] Sprite iphoneXBG;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(RunVersionChecker());
    }

    void CheckConnection(string HtmlText)
    {
        // The marker must fall within the 80 characters read; the empty result from a failure
        // never contains it.
        if (!HtmlText.Contains("schema.org/WebPage"))
        {
            // No Connection, or a page other than the one asked for (a login portal)
            errorPopupBox.SetActive(true);
        }
        else
        {
            // Successful, Has Internet
            LoadTitleScene();
        }
    }

    /// <summary>
    /// Returns at most the first 80 characters of the body, or an empty string on a non-2xx status
    /// or any exception.
    /// </summary>
    private string GetHtmlFromUri(string resource)
    {
        string html = string.Empty;
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
        try
        {
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            {
                bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
                if (isSuccess)
                {
                    using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                    {
                        //We will read data via the response stream
                        char[] cs = new char[80];
                        reader.Read(cs, 0, cs.Length);
                        foreach (char ch in cs)
                        {

                            html += ch;
                        }
                    }
                }
            }
        }
        catch
        {
            return "";
        }
        return html;
        
    }

    IEnumerator RunVersionChecker()
    {
        // The dots step through over one second before the request starts.
        versionCheckerText.text = "Checking version.";
        yield return new WaitForSeconds(0.5f);
        versionCheckerText.text = "Checking version..";
        yield return new WaitForSeconds(0.5f);
        versionCheckerText.text = "Checking version...";
        // The request runs off the main thread, so frames go on while it waits.
        Task<string> request = Task.Run(() => GetHtmlFromUri("http://google.com"));
        // Polling once per frame waits without blocking, and Result is read only after completion,
        // so reading it does not block either.
        while (!request.IsCompleted)
        {
            yield return null;
        }
        CheckConnection(request.Result);
    }

    void LoadTitleScene()
    {
        // Loads build index 1 in the scene list.
        SceneManager.LoadScene(1);
    }

    public void CloseErroBox()
    {
        errorPopupBox.SetActive(false);
        LoadTitleScene();
    }
}
