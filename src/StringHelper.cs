/*
 * A TextMeshPro rich-text tag that inlines sprite index 0 from the "coins" sprite asset.
 */
using UnityEngine;

public class StringHelper
{
    public static string coinSpriteRichText = "<sprite=\"coins\" index=0>";
}
