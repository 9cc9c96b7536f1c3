// Stand-in for the WavySprite asset-store plugin (a texture drawn as a waving mesh, here the flag on
// the match summary). Not the vendor's code: a blank component holding the texture the game sets.
using UnityEngine;

[ComponenteDePlugin]
public class WavySprite : Component
{
    public Texture texture;
}
