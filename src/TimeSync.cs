using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets the clock hands once from the device's local time; they do not move after Start.
/// </summary>
public class TimeSync : MonoBehaviour
{
    public Image hourHand;
    public Image minuteHand;

    void Start()
    {
        // Get the current system time
        var currentTime = System.DateTime.Now;
        float hours = currentTime.Hour % 12;
        float minutes = currentTime.Minute;

        // Calculate rotation angles
        float hourAngle = hours * 30f + minutes * 0.5f; // 30° per hour + 0.5° per minute
        float minuteAngle = minutes * 6f; // 6° per minute

        // Set the initial rotations for the clock hands
        hourHand.rectTransform.rotation = Quaternion.Euler(0, 0, -hourAngle);
        minuteHand.rectTransform.rotation = Quaternion.Euler(0, 0, -minuteAngle);
    }
}
