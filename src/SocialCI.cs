/*
 * Shares a text, a fixed URL and a fresh screenshot through SocialConnector; each _share overload
 * stores the text in a field and starts Share, which reads that field later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SocialConnector;

public class SocialCI : MonoBehaviour
{
    private string text;
    private string URL;

    /// <summary>
    /// スクショのパス
    /// </summary>
    private string imagePath
    {
        get
        {
            return Application.persistentDataPath + "/image.png";
        }
    }

    #region 共有
    public void _share()
    {
        //共有する文章
        text = "激ムズアクションゲーム！「スーパーぽにぽにブラザーズ」で遊んでるよ！" + " " + " " +"#ぽにブラ ";
        StartCoroutine(Share());
    }

    public void _share(string ms)
    {
        text = ms;
        StartCoroutine(Share());
    }

    /// <summary>
    /// A relative file name makes Unity write the capture under persistentDataPath on mobile,
    /// matching imagePath; waiting for end of frame lets the capture run first.
    /// </summary>
    public IEnumerator Share()
    {
        //スクリーンショットのパスを指定
        ScreenCapture.CaptureScreenshot("image.png");

        yield return new WaitForEndOfFrame();

        //共有するURL
        URL = @"https://game-review.example/redirect.html";

        //保存はUIのリンク遷移処理から1フレーム遅れて行われているため、
        //共有文章が処理したスクリーンショットの保存が確認できなかったため、
        //1秒待つように指定
        yield return new WaitForSeconds(1.0f);

        //共有機能
        SocialConnector.SocialConnector.Share(text, URL, imagePath);

    }
    #endregion

}
