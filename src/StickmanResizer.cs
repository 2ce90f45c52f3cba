/*
 * Sizes the stickman's RectTransform parts from inspector values while editing. OnValidate calls
 * UpdateSize, which compares each group of inputs with private copies of the last applied values.
 * It resizes only the groups that changed and then records every current value. The component
 * destroys itself on Awake, so it has no effect in a running scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class StickmanResizer : MonoBehaviour
{
    public RectTransform Pelvis;
    public RectTransform BackBone;
    public RectTransform Shoulder;
    public RectTransform Neck;
    public RectTransform Head;
    public RectTransform LeftArm;
    public RectTransform LeftHand;
    public RectTransform RightArm;
    public RectTransform RightHand;
    public RectTransform LeftFemoral;
    public RectTransform LeftLeg;
    public RectTransform LeftFoot;
    public RectTransform RightFemoral;
    public RectTransform RightLeg;
    public RectTransform RightFoot;
    /// <summary>
    /// Relative lengths of pelvis, back bone and shoulder. Indices 0 to 2 are read, so the array
    /// needs at least three entries.
    /// </summary>
    public float[] bodyRatio = { 1f, 1f, 1f };
    /// <summary>
    /// In each size below, x goes to a part's vertical axis and y to its horizontal axis.
    /// </summary>
    public Vector2 bodySize = new Vector2(15f, 35f);
    public Vector2 armSize = new Vector2(8.5f, 22f);
    public float handSize = 29f;
    public Vector2 femoralSize = new Vector2(9.6f, 23.84f);
    public float legSize = 26.1f;
    public Vector2 footSize = new Vector2(10f, 10f);
    public Vector2 neckSize = new Vector2(5.79f, 17.77f);
    public Vector2 headSize = new Vector2(27f, 27f);

    /// <summary>
    /// Copies of the last applied values. They start equal to the defaults, so the defaults cause
    /// no resize until a value is edited.
    /// </summary>
    private float[] _bodyRatio = { 1f, 1f, 1f };
    private Vector2 _bodySize = new Vector2(15f, 35f);
    private Vector2 _armSize = new Vector2(8.5f, 22f);
    private float _handSize = 29f;
    private Vector2 _femoralSize = new Vector2(9.6f, 23.84f);
    private float _legSize = 26.1f;
    private Vector2 _neckSize = new Vector2(5.79f, 17.77f);
    private Vector2 _footSize = new Vector2(10f, 10f);
    private Vector2 _headSize = new Vector2(27f, 27f);
    private void Awake()
    {
        Destroy(this);
    }
    void Start()
    {

    }

    /// <summary>
    /// Runs in the editor whenever an inspector value changes. A disabled component skips resizing,
    /// and its stored copies stay as they were.
    /// </summary>
    void OnValidate()
    {
        if (!enabled)
            return;

        UpdateSize();
    }

    /// <summary>
    /// 조건 확인 후 사이즈 업데이트
    /// </summary>
    void UpdateSize()
    {
        if (_bodyRatio[0] != bodyRatio[0] || _bodyRatio[1] != bodyRatio[1] || _bodyRatio[2] != bodyRatio[2] || !isEqual(bodySize, _bodySize))
        {
            // Splits bodySize.y among the three parts by ratio. Example: 35 with ratios 1, 2, 1
            // gives 8.75, 17.5 and 8.75. A zero sum gives lengths that are not finite.
            float sum = bodyRatio.Aggregate(0f, (result, value) => result += value);
            float pelvisLength = bodySize.y * (bodyRatio[0] / sum);
            float backBoneLength = bodySize.y * (bodyRatio[1] / sum);
            float shoulderLength = bodySize.y * (bodyRatio[2] / sum);
            // Only the pelvis gets bodySize.x as its vertical size; the back bone and shoulder
            // change length only.
            Pelvis.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, bodySize.x);
            Pelvis.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, pelvisLength);
            BackBone.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, backBoneLength);
            Shoulder.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, shoulderLength);
        }
        if (!isEqual(armSize, _armSize) || _handSize != handSize)
        {
            LeftArm.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, armSize.x);
            LeftArm.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, armSize.y);
            // Hands, and legs below, get only a horizontal size; their vertical size is left as it
            // is.
            LeftHand.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, handSize);
            RightArm.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, armSize.x);
            RightArm.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, armSize.y);
            RightHand.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, handSize);
        }
        if (!isEqual(femoralSize, _femoralSize) || _legSize != legSize)
        {
            LeftFemoral.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, femoralSize.x);
            LeftFemoral.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, femoralSize.y);
            LeftLeg.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, legSize);
            RightFemoral.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, femoralSize.x);
            RightFemoral.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, femoralSize.y);
            RightLeg.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, legSize);
        }
        if (!isEqual(footSize, _footSize))
        {
            LeftFoot.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, footSize.x);
            LeftFoot.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, footSize.y);
            RightFoot.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, footSize.x);
            RightFoot.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, footSize.y);
        }
        if (!isEqual(neckSize, _neckSize))
        {
            Neck.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, neckSize.x);
            Neck.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, neckSize.y);
        }
        if (!isEqual(headSize, _headSize))
        {
            Head.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, headSize.x);
            Head.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, headSize.y);
        }


        // Copied element by element so the private array stays separate from the inspector's.
        // Assigning the reference would make every later ratio comparison equal. Exact float
        // comparison works here because these are copies, not recomputed values.
        _bodyRatio[0] = bodyRatio[0];
        _bodyRatio[1] = bodyRatio[1];
        _bodyRatio[2] = bodyRatio[2];
        _bodySize.x = bodySize.x;
        _bodySize.y = bodySize.y;
        _armSize.x = armSize.x;
        _armSize.y = armSize.y;
        _handSize = handSize;
        _femoralSize.x = femoralSize.x;
        _femoralSize.y = femoralSize.y;
        _legSize = legSize;
        _footSize.x = footSize.x;
        _footSize.y = footSize.y;
        _neckSize.x = neckSize.x;
        _neckSize.y = neckSize.y;
        _headSize.x = headSize.x;
        _headSize.y = headSize.y;
    }

    /// <summary>
    /// 같은지 확인
    /// </summary>
    bool isEqual(Vector2 vector1, Vector2 vector2)
    {
        // Compares both components exactly, unlike Vector2's == operator, which allows a tiny
        // tolerance.
        return vector1.x == vector2.x && vector1.y == vector2.y;
    }

}
