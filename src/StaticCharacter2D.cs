/*
 * Character2D variant whose collision setup and internal movement steps do nothing.
 */
using UnityEngine;

public class StaticCharacter2D : Character2D {

    protected override void SetCollisions() {
    }

    protected override void MoveInternal() {
    }
}
