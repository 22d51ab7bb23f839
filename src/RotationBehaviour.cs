/*
 * Turns this object about its z axis while exactly two touches drag on it, by the change in angle
 * of the line between them; it writes and reads no network sync data.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;

public class RotationBehaviour : NetworkBehaviour, IDragHandler
{
    Touch[] myTouches;
    private float tempAngle = -10f;

    public void OnDrag(PointerEventData eventData)
    {
        myTouches = Input.touches;

        if (Input.touchCount == 2)
        {
            Vector3 v = myTouches[0].position - myTouches[1].position;
            // -10 lies outside Atan2's range of -π to π, so it marks a missing baseline; Rotate
            // restores it after each turn, so drag events alternate between taking a baseline and
            // turning by the difference.
            if (tempAngle == -10f)
            {
                tempAngle = Mathf.Atan2(v.y, v.x);
            }
            else
            {
                Rotate(Mathf.Atan2(v.y, v.x) - tempAngle);
            }
        }
    }

    private void Rotate(float angle)
    {
        transform.rotation =
            Quaternion.Euler(0, 0, Mathf.Rad2Deg * angle + transform.rotation.eulerAngles.z);
        tempAngle = -10f;
    }

    void UNetVersion()
    {
    }


    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        return false;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
    }
}
