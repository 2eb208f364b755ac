/*
 * Contract for sprites whose animation states, anchor and color can be packed.
 */
using UnityEngine;

public interface ISpritePackable
{
    GameObject gameObject { get; }

    TextureAnim[] States { get; set; }

    SpriteRoot.ANCHOR_METHOD Anchor { get; }

    Color Color { get; set; }

    bool SupportsArbitraryAnimations { get; }
}
