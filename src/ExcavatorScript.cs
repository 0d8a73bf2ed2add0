/*
 * Turns four excavator parts from UI sliders. The move methods copy each slider value into a rate
 * field. Every frame, Update rotates each part by its rate times its turn factor, then clamps the
 * resulting local angle with ClampAngle. The body turns about z within -88..88. The hand, tool and
 * scoop turn about x: the hand between test1 and test2, the tool within 2..60 and the scoop within
 * 2..90. Nothing moves while GameConstants.entryCheck is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExcavatorScript : MonoBehaviour {

    public GamePlayManager gpm;
    public GameObject excavator;
    public GameObject excavatorControls;
    public GameObject excavatorMainBody;
    public GameObject excavatorHand;
    public GameObject excavatorTool;
    public GameObject excavatorScoop;

    private float bodyRotationVal;
    private float handRotationVal;
    private float toolRotationVal;
    private float scoopRotationVal;
    private float basketRotationVal;

    public float bodyTurnFactor = 5;
    public float handTurnFactor = 5;
    public float toolTurnFactor = 5;
    public float scoopTurnFactor= 5;
    public float basketTurnFactor = 5;
    public float test1;
    public float test2;

    /// <summary>
    /// Slider callbacks store the value as a turn rate, not a target angle. A slider left at zero
    /// holds its part still, and any other value keeps the part turning until the clamp stops it.
    /// </summary>
    public void moveBody() {
        bodyRotationVal = gpm.bodySlider.value;
    }
    public void moveArm() {
        handRotationVal = gpm.handSlider.value;
    }
    public void moveTool() {
        toolRotationVal = gpm.toolSlider.value;
    }
    public void moveScoop() {
        scoopRotationVal = gpm.scoopSlider.value;
    }
    /// <summary>
    /// Unity returns Euler angles in 0..360. Angles under 90 or over 180 are moved into -180..90 so
    /// a range that crosses zero clamps correctly. The result is then mapped back to 0..360.
    /// Example: 350 becomes -10, stays inside -88..88, and is returned as 350; 267 becomes -93 and
    /// is returned as 272. Between 90 and 180, neither the angle nor min and max are shifted.
    /// </summary>
    float ClampAngle(float angle, float min, float max) {
        if (angle < 90 || angle > 180) {   
            if (angle > 180) angle -= 360;  
            if (max > 180) max -= 360;  
            if (min > 180) min -= 360; 
        } 
        angle = Mathf.Clamp(angle, min, max); 
        if (angle < 0) angle += 360;  
        Debug.Log("angle: " + angle);
        return angle;
    }
    void Update () {
        if (!GameConstants.entryCheck) {
            excavatorMainBody.gameObject.transform.Rotate (0,  0, bodyRotationVal * bodyTurnFactor);

            // Writing localEulerAngles back sets the other two axes to zero every frame.
            excavatorMainBody.gameObject.transform.localEulerAngles = new Vector3 (0, 0, ClampAngle(excavatorMainBody.gameObject.transform.localEulerAngles.z, -88, 88));
            excavatorHand.gameObject.transform.Rotate (handRotationVal * handTurnFactor, 0, 0);

            excavatorHand.gameObject.transform.localEulerAngles = new Vector3 (ClampAngle(excavatorHand.gameObject.transform.localEulerAngles.x, test1, test2), 0, 0);
            excavatorTool.gameObject.transform.Rotate (toolRotationVal * toolTurnFactor, 0, 0);
            // Example: x = 75 is under 90, so nothing is shifted and it clamps to 60. x = 300
            // becomes -60 and clamps to 2.
            excavatorTool.gameObject.transform.localEulerAngles = new Vector3 (ClampAngle (excavatorTool.gameObject.transform.localEulerAngles.x, 2, 60), 0, 0);
            excavatorScoop.gameObject.transform.Rotate (scoopRotationVal * scoopTurnFactor, 0, 0);
            excavatorScoop.gameObject.transform.localEulerAngles = new Vector3 (ClampAngle (excavatorScoop.gameObject.transform.localEulerAngles.x, 2, 90), 0, 0);
        }
    }
}
