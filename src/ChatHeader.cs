/*
 * Shows a chat header with the latest guild chat line and a button that opens the chat popup.
 * While enabled it listens to ChatService join, leave and message events, and it unsubscribes when
 * disabled. The chat window stays hidden until the tutorial's nickname step is complete, which
 * Update checks every frame. Before the popup opens, the registered pre-popup hook coroutines run
 * one after another.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using BridaFen.MVP;
using BridaFen.Common;

public class ChatHeader : MonoBehaviour {
  [SerializeField]
  private BBButton _chatButton;
  [SerializeField]
  private Text _lastChat;
  [SerializeField]
  private ParticleSystem _newChatParticles;
  [SerializeField]
  private GameObject _chatWindow;

  /// <summary>
  /// The accessors store handlers in a list instead of a delegate, so PopupChat can run each
  /// returned coroutine to completion in turn.
  /// </summary>
  public event Func<IEnumerator> OnPreChatPopup {
    add {
      _preChatPopupHooks.Add(value);
    }
    remove {
      _preChatPopupHooks.Remove(value);
    }
  }

  private List<Func<IEnumerator>> _preChatPopupHooks = new List<Func<IEnumerator>>();

  private bool _disabledByTutorial;

  private void OnEnable() {
    // チュートリアルが行われているときに、ガラス板の上で押さないよう Chat 欄隠す
    var tutorialController = Singleton<TutorialController>.Instance;
    // Update polls this flag and shows the window once the nickname step completes.
    _disabledByTutorial = !tutorialController.IsNicknameComplete;
    _chatWindow.SetActive(tutorialController.IsNicknameComplete);

    // Restores the shared last message so a re-enabled header shows its previous text instead of
    // the default.
    DisplayMessage(_displayedMessage);

    InitializeChatButton();
    _chatButton.onClick.AddListener(HandleClick);
    Singleton<ChatService>.Instance.OnMessageReceived += HandleMessageReceived;
    Singleton<ChatService>.Instance.OnJoin += HandleJoin;
    Singleton<ChatService>.Instance.OnLeave += HandleLeave;
  }

  private void OnDisable() {
    _chatButton.onClick.RemoveListener(HandleClick);
    // If the ChatService singleton no longer exists, unsubscribing is skipped.
    if (Singleton<ChatService>.Exists) {
      Singleton<ChatService>.Instance.OnMessageReceived -= HandleMessageReceived;
      Singleton<ChatService>.Instance.OnJoin -= HandleJoin;
      Singleton<ChatService>.Instance.OnLeave -= HandleLeave;
    }
  }

  private void Update() {
    if (_disabledByTutorial) {
      var tutorialController = Singleton<TutorialController>.Instance;
      if (tutorialController.IsNicknameComplete) {
        _disabledByTutorial = false;
        _chatWindow.SetActive(true);
      }
    }
  }

  private void HandleClick() {
    StartCoroutine(PopupChat());
  }

  private IEnumerator PopupChat() {
    foreach (var hook in _preChatPopupHooks) {
      yield return StartCoroutine(hook());
    }

    Singleton<ChatController>.Instance.Popup();
  }

  /// <summary>
  /// Shows the channel's last message if it is newer, and makes the chat button visible.
  /// </summary>
  private void HandleJoin(string channel) {
    HandleMessageReceived(channel);
    _chatButton.gameObject.SetActive(true);
  }

  private void HandleLeave(string channel = null) {
    _chatButton.gameObject.SetActive(false);
    DisplayMessage(null);
  }

  private void InitializeChatButton() {
    var gg = SuperNovaModelManager.Instance.Get<GamerGuild>();
    var guild = SuperNovaModelManager.Instance.Get<Guild>();

    // Membership requires the HasGuild state and a guild with a positive Id. Members join both the
    // chat channel and the UGS channel, and the newer last message of the two ends up displayed.
    bool hasGuild = gg.State == Const.GamerGuildState.HasGuild && (guild != null && guild.Id > 0);
    if (hasGuild) {
      HandleJoin(guild.ChatChannel);
      HandleJoin(guild.UgsChannel);
    } else {
      HandleLeave();
    }
  }

  private void HandleMessageReceived(string channel) {
    var message = Singleton<ChatService>.Instance.GetLastMessage(channel);
    // Ignores the message object already on screen. A message replaces the shown one only if its
    // Timestamp is later, and each replacement plays the particles.
    if (message == null || ReferenceEquals(message, _displayedMessage)) {
      return;
    }

    if (_displayedMessage == null || message.Timestamp > _displayedMessage.Timestamp) {
      if (!_newChatParticles.isPlaying) {
        _newChatParticles.Play();
      }

      DisplayMessage(message);
    }
  }

  /// <summary>
  /// Because this is static, all ChatHeader instances share the displayed message, and it survives
  /// this header being disabled or recreated.
  /// </summary>
  private static ChatMessage _displayedMessage;
  /// <summary>
  /// A null message shows the default text, with a guild-specific variant when the gamer has a
  /// guild.
  /// </summary>
  private void DisplayMessage(ChatMessage message) {
    var gg = SuperNovaModelManager.Instance.Get<GamerGuild>();
    string defaultMessage = gg != null && gg.State == Const.GamerGuildState.HasGuild
      ? BBLocalization.Get("ui_chat_header_guild_default")
      : BBLocalization.Get("ui_chat_header_default");

    _displayedMessage = message;
    _lastChat.text = message == null
      ? defaultMessage
      : String.Format("{0}: {1}", message.Sender, message.Message);
  }
}
