/*
 * Fills one ranking row from a RankingServerData. Places up to 3 show a sprite and other places
 * show a number label, followed by the nickname, score and icon sprite.
 */
using System;
using UnityEngine;
using Newtonsoft.Json.Linq;

public class RankingItem : MonoBehaviour
{
    private RankingServerData mData;
    private int mType;
    public UILabel index;
    public UISprite indexImg;
    public UILabel name;
    public UILabel total;
    public UISprite icon;
    public UISprite pic;

    public void InitData(RankingServerData data, int type)
    {
        mType = type;
        mData = data;
        indexImg.gameObject.SetActive(false);
        index.gameObject.SetActive(false);
        // For example, Index 2 shows the sprite "RANK_2" and Index 7 shows the label "7". Both
        // widgets are hidden first, so only one of them stays visible.
        if (data.Index <= 3)
        {
            indexImg.spriteName = "RANK_" + data.Index;
            indexImg.gameObject.SetActive(true);
        }
        else
        {
            index.text = data.Index.ToString();
            index.gameObject.SetActive(true);
        }
        name.text = data.NickName;
        total.text = data.Score.ToString();
        icon.spriteName = data.Icon;
    }
}
