/*
 * An on-screen joystick knob. Dragging moves the knob to the pointer, clamped to radius r around
 * its rest point, and releasing snaps it back. Each frame the knob is more than 0.1 from rest, it
 * passes the unit direction to JoystickDrag subscribers. Instance is set in Awake so that other
 * scripts can subscribe in Start.
 */
using UnityEngine;

public class UiJoystickScr : MonoBehaviour {

    public static UiJoystickScr Instance;

    /// <summary>
    /// 摇杆拖动事件委托
    /// </summary>
    /// <param name="coor"></param>
    public delegate void JoystickDragDelegate(Vector3 coor);

    /// <summary>
    /// 摇杆拖动事件实例变量
    /// </summary>
    public JoystickDragDelegate JoystickDrag;

    /// <summary>
    /// 摇杆开始的坐标
    /// </summary>
    private Vector3 startPoint = new Vector3();

    /// <summary>
    /// 摇杆移动半径
    /// </summary>
    private float r;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        startPoint = transform.position;
        // The radius equals the full width of the parent rect.
        r = transform.parent.GetComponent<RectTransform>().rect.width;
    }

    /// <summary>
    /// 界面按钮自带拖动函数
    /// </summary>
    public void OnPointerDrag()
    {
        if (Vector3.Distance(Input.mousePosition, startPoint) < r)
        {
            transform.position = Input.mousePosition;
        }
        else
        {
            Vector3 dir = Input.mousePosition - startPoint;
            // Outside the radius, the knob stays on the circle. For example, with r = 100, a
            // pointer 150 to the right puts the knob 100 to the right.
            transform.position = startPoint + dir.normalized * r;
        }
    }

    /// <summary>
    /// 界面按钮自带停止拖动函数
    /// </summary>
    public void OnPointerUP()
    {
        transform.position = startPoint;
    }

    /// <summary>
    /// 当拖动状态为手动更改后 挂载在StarSphere上的ShipMove脚本就开始执行
    /// </summary>
    void Update()
    {
        if (JoystickDrag != null && Vector3.Distance(transform.position, startPoint) > 0.1F)
        {
            // The vector is normalized, so subscribers get only direction, never how far the knob
            // was pushed.
            Vector3 coor = (transform.position - startPoint).normalized;
            JoystickDrag(coor);
        }
    }
}
