/*
 * One minus/plus button pair steps a single face part id on a FaceTest by 1 and shows its current
 * value. The value is read back every frame, so the label follows FaceTest's range limits.
 */
using UnityEngine;
using UnityEngine.UI;

public class FaceChangeButton : MonoBehaviour
{
    private enum PARTS
    {
        EYE = 0,        //==目==
        MOUTH = 1,      //==口==
        BROW = 2,       //==眉==
        EFFECT_A = 3,   //==エフェクトA==
        EFFECT_B = 4    //==エフェクトB==
    };

    [SerializeField]private FaceTest m_FaceChange;      //==	どのキャラの表情を動かすか==

    [SerializeField]private PARTS m_Parts;              //==	何の部品を変更するか==
    [SerializeField]private Text m_Text;                //==	表示しているテキスト==

    void Update()
    {
        // The enum value is the part index FaceTest expects, 0 to 4.
        int id = m_FaceChange.GetPartsId((int)m_Parts);         //==	選択されて部品のID==

        m_Text.text = "" + id;
    }

    //==表示している部品のIDを減らす==
    public void OnMinusClick()
    {
        m_FaceChange.AddPartsId((int)m_Parts, -1);
    }

    //==表示している部品のIDを増やす==
    public void OnPlusClick()
    {
        m_FaceChange.AddPartsId((int)m_Parts, 1);
    }
}
