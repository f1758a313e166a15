using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One page of the character list: the character when owned, the locked picture otherwise.
/// </summary>
public class CharItemPanel : MonoBehaviour
{
    [Header("UI Elements")]
    public Image charImage;
    public Sprite lockedSprite;

    private CharacterData _charData;

    public void InitItem(CharacterPanel panel, CharacterData data)
    {
        _charData = data;
        RefreshCharItem();
    }

    public void RefreshCharItem()
    {
        bool owned = CharacterManager.instance.HaveCharacter(_charData.charUniqueID);
        charImage.sprite = owned ? _charData.charSprite : lockedSprite;
    }
}
