/*
 * Shows one star entry: a sprite, a name and a star rating parsed from a record of the form
 * sprite_name_count.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 装备获取界面-星星
/// </summary>
public class EquipObtainWayStarItem : MonoBehaviour
{
    public UISprite spritePicture;
    public List<UISprite> starList;
    public UILabel labelName;

    public void Init(String content)
    {
        String[] contents = content.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);

        ShowPicture(contents[0]);
        ShowName(contents[1]);
        ShowStar(Int32.Parse(contents[2]));
    }

    private void ShowPicture(String spriteName)
    {
        spritePicture.spriteName = spriteName;
    }

    private void ShowName(String name)
    {
        labelName.text = name;
    }

    private void ShowStar(int number)
    {
        for (int i = 0; i < starList.Count; i++)
        {
            // The first number stars use xingL and the rest use xingH. A count of 3 with five
            // stars gives three xingL and two xingH. A count above the list size fills every star,
            // and zero or less leaves them all xingH.
            starList[i].spriteName = i < number ? "xingL" : "xingH";
        }
    }
}
