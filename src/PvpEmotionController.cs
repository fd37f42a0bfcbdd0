/*
 * Drives the emotion panel of a PvP battle. At Start it instantiates a clickable icon for each
 * available emoticon path into the layout, and a click posts the choice to the server, raises the
 * model's player emotion event and rolls the panel back in. SetPvpPubnubModel subscribes to both
 * emotion events, whose handlers replace the icon under the matching animator and replay its play
 * animation, and OnDestroy unsubscribes. The toggle button is hidden when the battle state reports
 * that the player is not live.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using BridaFen.Supernova.Client;

public class PvpEmotionController : MonoBehaviour
{
    private const string emoticonPlayAnimationKey = "play";

    [SerializeField]
    VerticalLayoutGroup layout;

    [SerializeField]
    Animator playerEmoticonAnimator;

    [SerializeField]
    Animator opponentEmoticonAnimator;

    [SerializeField]
    Animator emotionContainerAnimator;

    [SerializeField]
    Button toggleButton;

    private PvPSceneModel model;
    /// <summary>
    /// Records which container animation played last, so the arrow alternates and HidePanel rolls
    /// in only when the panel is out.
    /// </summary>
    private bool rolledOut = false;

    public void Start()
    {
        // The palette icons are built once here, independently of when the model is set.
        LoadAvailableEmoticons();
    }

    /// <summary>
    /// Pubnubモデルをセットする
    /// </summary>
    /// <param name="model"></param>
    public void SetPvpPubnubModel(PvPSceneModel model)
    {
        this.model = model;
        this.model.PlayerEmotionChange += OnPlayerEmotionChanged;
        this.model.OpponentEmotionChange += OnOpponentEmotionChanged;

        // Non-live players still receive emotion events but get no button to open the panel and
        // send one.
        if (!model.BattleState.isLivePlayer())
        {
            toggleButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// エモーション矢印がクリックされた
    /// </summary>
    public void OnEmotionArrowClicked()
    {
        if (rolledOut)
        {
            // A zero-length cross-fade switches to the target state immediately.
            emotionContainerAnimator.CrossFade("EmoRollinAnim", 0f);
            rolledOut = false;
        }
        else
        {
            emotionContainerAnimator.CrossFade("EmoRolloutAnim", 0f);
            rolledOut = true;
        }
    }

    /// <summary>
    /// 画面外領域をクリックした
    /// </summary>
    public void HidePanel()
    {
        if (rolledOut)
        {
            emotionContainerAnimator.CrossFade("EmoRollinAnim", 0f);
            rolledOut = false;
        }
    }

    /// <summary>
    /// 送信リクエストを送る
    /// </summary>
    /// <param name="emotion"></param>
    private void SetEmotion(int emotion)
    {
        // 通信送信
        String body
            = String.Format(@"{{""emotion"" : ""{0}""}}", emotion);
        // The body is JSON with the emotion number as a string value, so emotion 3 is sent as
        // emotion : "3".
        Reporting.ReportPvpBreadcrumb("request: /pvp/emotion", null);
        // The callback ignores the response, and the local event below fires without waiting for
        // it, so the player's own icon appears before any reply.
        SupernovaRequest.Post<SupernovaResponse>("/pvp/emotion", body, (response) =>
        {
            // ここが成功する場合はレスポンスが戻ってきてるだけです
        });

        // 内部に格納
        model.SetPlayerEmotion(emotion);

        // 感情UIを折りたたむ
        HidePanel();
    }

    #region 感情エモーションエフェクト再生と更新処理

    /// <summary>
    /// プレイヤ感情エモーション再生
    /// </summary>
    /// <param name="emotion"></param>
    private void OnPlayerEmotionChanged(int emotion)
    {
        Log.Warning("OnPlayerEmotionChanged");
        ShowEmotionChatIcon(emotion, this.playerEmoticonAnimator.gameObject, Const.Team.Player);
        // Called straight after the synchronous prefab load to replay the play animation.
        OnPlayerEmotionIconLoaded();
    }

    /// <summary>
    /// エモーションアイコン読み込み完了時
    /// </summary>
    private void OnPlayerEmotionIconLoaded()
    {
        if (this.playerEmoticonAnimator != null)
        {
            this.playerEmoticonAnimator.CrossFade(emoticonPlayAnimationKey, 0f);
        }
    }

    /// <summary>
    /// 相手感情エモーション再生
    /// </summary>
    /// <param name="emotion"></param>
    private void OnOpponentEmotionChanged(int emotion)
    {
        Log.Warning("OnOpponentEmotionChanged");
        ShowEmotionChatIcon(emotion, this.opponentEmoticonAnimator.gameObject, Const.Team.Enemy);
        OnOpponentEmotionIconLoaded();
    }

    /// <summary>
    /// 相手のアイコンエモーション読み出し完了時
    /// </summary>
    private void OnOpponentEmotionIconLoaded()
    {
        if (this.opponentEmoticonAnimator != null)
        {
            this.opponentEmoticonAnimator.CrossFade(emoticonPlayAnimationKey, 0f);
        }
    }

    /// <summary>
    /// Shows the emoticon inside the given parent
    /// </summary>
    /// <param name="emotion">Emotion to load</param>
    /// <param name="parent">Parent container to hold this emotion icon loaded</param>
    /// <param name="team">Team</param>
    private void ShowEmotionChatIcon(int emotion, GameObject parent, Const.Team team)
    {
        // The resource path is built from the emotion number, so 4 gives PvP/Emoticon/4.
        String path = String.Format("PvP/Emoticon/{0}", emotion);

        // エモーションはPrefabからロード
        BBUtils.DestroyAllChildren(parent);
        // Existing children are destroyed first, so only the latest emoticon stays under the
        // animator.
        var prefab = LoadEmoticon(path, parent.transform, team, false);
        if (prefab == null)
        {
            return;
        }
        // Centres the icon on its parent after reparenting.
        var rt = (prefab.transform as RectTransform);
        rt.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// UI系のエモーションをまとめてロードする
    /// </summary>
    private void LoadAvailableEmoticons()
    {
        List<string> paths = AssetPath.GetAvailableEmoticonPaths();

        foreach (String path in paths)
        {
            // Palette icons are Player-team, have their button enabled and use SetEmotion as the
            // click handler.
            LoadEmoticon(path, this.layout.transform, Const.Team.Player, true, this.SetEmotion);
        }
    }

    /// <summary>
    /// 感情エモーション個別をロードする
    /// </summary>
    /// <param name="path"></param>
    /// <param name="parent"></param>
    /// <param name="enableButton"></param>
    /// <param name="team"></param>
    /// <param name="onClick"></param>
    private GameObject LoadEmoticon(String path, Transform parent, Const.Team team, bool enableButton, Action<int> onClick = null)
    {
        // Null is returned when the resource is missing or has no EmotionChatIcon component;
        // ShowEmotionChatIcon then skips positioning.
        GameObject emotionPrefab = Resources.Load(path) as GameObject;

        if (emotionPrefab != null)
        {
            GameObject instantiated = GameObject.Instantiate(emotionPrefab) as GameObject;
            instantiated.transform.SetParent(parent);
            // The scale is reset after reparenting so the icon keeps unit scale under its new
            // parent.
            instantiated.transform.localScale = Vector3.one;

            EmotionChatIcon eci = instantiated.GetComponent<EmotionChatIcon>();
            if (eci != null)
            {
                eci.Init(enableButton, team, onClick);
                return instantiated;
            }
        }
        return null;

    }
    #endregion

    /// <summary>
    /// model破棄時
    /// </summary>
    private void OnDestroy()
    {
        // Unsubscribes so the model stops invoking handlers on a destroyed component.
        if (this.model != null)
        {
            this.model.PlayerEmotionChange -= OnPlayerEmotionChanged;
            this.model.OpponentEmotionChange -= OnOpponentEmotionChanged;
        }
    }
}
