using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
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

    void CheckConnection()
    {
        string HtmlText = GetHtmlFromUri("http://google.com");
        if (HtmlText == string.Empty)
        {
            // No Connection
            errorPopupBox.SetActive(true);
        }
        else if (HtmlText.Contains("schema.org/WebPage"))
        {
            // Successful, Has Internet
            LoadTitleScene();
        }
    }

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
        versionCheckerText.text = "Checking version.";
        yield return new WaitForSeconds(0.5f);
        versionCheckerText.text = "Checking version..";
        yield return new WaitForSeconds(0.5f);
        versionCheckerText.text = "Checking version...";
        CheckConnection();
    }

    void LoadTitleScene()
    {
        SceneManager.LoadScene(1);
    }

    public void CloseErroBox()
    {
        errorPopupBox.SetActive(false);
        LoadTitleScene();
    }
}
