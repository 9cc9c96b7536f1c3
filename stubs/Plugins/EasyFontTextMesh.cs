// Stand-in for the EasyFontTextMesh asset-store plugin (a text drawn on screen with a top/bottom
// colour gradient). Not the vendor's code: written for this project from the game's calls, with
// only the members src/ uses. The start's `show` can print Text while the object is active.
using UnityEngine;

[ComponenteDePlugin]
public class EasyFontTextMesh : Component
{
    string texto = "";

    /// <summary>The text shown; null reads back as "".</summary>
    public string Text { get => texto; set => texto = value ?? ""; }
    public Color FontColorTop = Color.white;
    public Color FontColorBottom = Color.white;
    /// <summary>Character size in world units.</summary>
    public float Size = 1;
    public int FontSize = 16;

    public override string ToString() => Text;
}
