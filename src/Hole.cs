/*
 * Sizes and places a hole obstacle inside a play zone 7.698 units wide, then removes this
 * component. A hole near the centre is clamped so its rounded ends stay inside the zone. A hole
 * beyond the padded range is snapped against that edge, with its half circle on that side swapped
 * for a straight wall.
 */
using UnityEngine;

public class Hole : MonoBehaviour
{
    public Transform leftWall;
    public Transform rightWall;
    public Transform leftHalfCircle;
    public Transform rightHalfCircle;
    public Transform bridge;
    public Transform layerChanger;

    // Set scale, position and rotation, cut the unnecessary parts
    public void SetAppearance(Vector3 scale, Vector3 position, int rotation)
    {
        // The incoming scale is in tenths: an x of 30 becomes a bridge length of 2, and a y of 5
        // becomes a thickness of 0.5.
        scale.x = scale.x / 10f - 1;
        scale.y = scale.y / 10;
        const float emptySpaceWidth = 3.849f;
        const float playZonePadding = 0.4f;

        // Worked example: with x 2, y 0.5 and no rotation, the range is 3.849 - 0.4 - 1 = 2.449,
        // padded to 2.849. A hole at x 3 falls outside that range and is pushed to the right edge
        // at 3.849 - 1 = 2.849.
        float bridgeCenterMaxRange = emptySpaceWidth - (scale.y * 0.8f) - (scale.x / 2) * Mathf.Cos(rotation * Mathf.Deg2Rad);
        float renderPaddingMaxRange = bridgeCenterMaxRange + playZonePadding;
        float horizontalPosition;
        const float playZoneWidth = emptySpaceWidth*2;

        if (position.x.IsBetween(-renderPaddingMaxRange, renderPaddingMaxRange))
        {
            horizontalPosition = Mathf.Clamp(position.x, -bridgeCenterMaxRange, bridgeCenterMaxRange);
        }
        else if (position.x < 0)
        {
            leftHalfCircle.gameObject.SetActive(false);
            leftWall.gameObject.SetActive(true);
            leftWall.SetLocalScaleY(scale.y);
            leftWall.SetLocalPositionX(-scale.x / 2);
            horizontalPosition = -playZoneWidth / 2.0f + scale.x / 2;
        }
        else
        {
            rightHalfCircle.gameObject.SetActive(false);
            rightWall.gameObject.SetActive(true);
            rightWall.SetLocalScaleY(scale.y);
            rightWall.SetLocalPositionX(scale.x / 2);
            horizontalPosition = playZoneWidth / 2.0f - scale.x / 2;
        }

        transform.SetPositionX(horizontalPosition);
        transform.rotation = Quaternion.Euler(0, 0, rotation);
        rightHalfCircle.SetLocalPositionX(scale.x / 2);
        rightHalfCircle.SetLocalScaleX(scale.y);
        rightHalfCircle.SetLocalScaleY(scale.y);
        leftHalfCircle.SetLocalPositionX(-scale.x / 2);
        leftHalfCircle.SetLocalScaleX(scale.y);
        leftHalfCircle.SetLocalScaleY(scale.y);
        bridge.SetLocalScaleX(scale.x);
        bridge.SetLocalScaleY(scale.y);
        layerChanger.localScale = new Vector3(scale.x + 1.12f, scale.y - 0.2f, scale.y - 0.2f);
        Destroy(this); // Its work is done now
    }
}
