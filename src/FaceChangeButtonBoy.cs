/*
 * A button pair for one FaceTestBoy setting: minus and plus step the chosen value by 1, and Update
 * relabels it each frame. The enum order matches FaceTestBoy's index order 0 to 10, so the cast is
 * passed straight through.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class FaceChangeButtonBoy : MonoBehaviour
{
    private enum PARTS
    {
        EYE = 0,        //==目==
        MOUTH = 1,      //==口==
        BROW = 2,       //==眉==
        EFFECT_A = 3,   //==エフェクトA==
        EFFECT_B = 4,   //==エフェクトB==
        ARM = 5,        //==腕==
        FASHION = 6,    //==衣装==
        FASHION_DIFFERENCE = 7, //==衣装違い==
        POSITION = 8,   //==寄せ引き==
        PATTERN = 9,    //==男パターン==
        BOY = 10        //==対象==
    };

    //==	どの男を動かすか==
    [SerializeField] private FaceTestBoy m_FaceChange;

    [SerializeField] private PARTS m_Parts;             //==	何の部品を変更するか==
    [SerializeField] private Text m_Text;               //==	表示しているテキスト==

    void Update()
    {

        int id = m_FaceChange.GetPartsId((int)m_Parts);     //==	選択されて部品のID==

        //==テキストの変更==
        if (m_Parts == PARTS.POSITION)
        {
            // Position ids 1 to 3 get the words shown; any other id, including the default 0,
            // shows an empty label.
            if (id == 1)
            {
                m_Text.text = "寄せ";
            }
            else if (id == 2)
            {
                m_Text.text = "通常";
            }
            else if (id == 3)
            {
                m_Text.text = "引き";
            }
            else
            {
                m_Text.text = String.Empty;
            }
        }
        else if (m_Parts == PARTS.PATTERN)
        {
            // Pattern has only two named values; 0 or 3 and above show nothing.
            if (id == 1)
            {
                m_Text.text = "A";
            }
            else if (id == 2)
            {
                m_Text.text = "B";
            }
            else
            {
                m_Text.text = String.Empty;
            }
        }
        else
        {
            m_Text.text = "" + id;
        }
    }
    
    //==編集している部品IDを減らす==
    public void OnMinusClick()
    {
        // FaceTestBoy rejects only results below zero, so plus has no upper stop and the POSITION
        // and PATTERN labels can go blank.
        m_FaceChange.AddPartsId((int)m_Parts, -1);
    }

    //==編集している部品IDを増やす==
    public void OnPlusClick()
    {
        m_FaceChange.AddPartsId((int)m_Parts, 1);

    }
}
