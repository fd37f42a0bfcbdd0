using System;
using ThriftMasterData;
using UnityEngine;

/// <summary>
/// One news item of the news list: the unread mark shows until the player has opened it.
/// </summary>
public class NewsListCell : MonoBehaviour
{
    [SerializeField]
    private GameObject unreadMark;

    [SerializeField]
    private BBButton button;

    public News News { private set; get; }

    public bool IsRead { private set; get; }

    public void Init(News news, bool isRead, Action<News> onClick)
    {
        News = news;
        IsRead = isRead;
        unreadMark.SetActive(!isRead);
        button.onClick.AddListener(() => onClick(news));
    }
}
