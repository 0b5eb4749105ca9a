/*
 * Turns touch drag events into panel motion for MoveablePanels. Drag start records the touch
 * position and time, each drag step shifts all three panels by the scaled touch delta, and drag
 * end passes the start point and time to dragEnd to choose the move. Drags are ignored while the
 * panels are still animating. It also brings the widest panel to the front.
 */
using UnityEngine;

public class PanelsMenu : MonoBehaviour {

    public GameObject main;
    public MoveablePanels panelControl;
    public GameObject charMenu;

    private bool isDraging = false;
    /// <summary>
    /// Last touch position seen, so each onDrag step uses only the delta since the previous call.
    /// </summary>
    Vector3 pos;
    private Vector3 posStart;
    private float timeStart;

    private FallingDownController control;

    // Use this for initialization
    void Start () {
        control = GameObject.FindGameObjectWithTag("Controller").transform.GetComponent<FallingDownController>();
    }

    public void onDragStart()
    {
        if (panelControl.isStillMoving())
            return;

        timeStart = Time.time;
        isDraging = true;
        pos = Input.touches[0].position;
        posStart = pos;
    }

    public void toMenu()
    {
        control.updateCoins();
        charMenu.SetActive(false);
        main.SetActive(true);
    }

    public void onDragEnd()
    {
        isDraging = false;
        panelControl.dragEnd(posStart, timeStart);
    }

    public void onDrag()
    {
        if (isDraging)
        {
            // The pixel delta is scaled by 0.05; for example, a 40 px finger move shifts the
            // panels by 2 units.
            float onDragPos = Input.touches[0].position.x - pos.x;
            pos = Input.touches[0].position;
            onDragPos *= 0.05f;

            // While the current panel stays within 60 local units of centre, the panels follow the
            // finger. Past that limit the drag triggers a move: current left of centre goes to
            // next, otherwise to previous.
            if (Mathf.Abs(panelControl.currentPanel.transform.localPosition.x + onDragPos) < 60)
            {
                panelControl.prevPanel.transform.position += new Vector3(onDragPos, 0, 0);
                panelControl.currentPanel.transform.position += new Vector3(onDragPos, 0, 0);
                panelControl.nextPanel.transform.position += new Vector3(onDragPos, 0, 0);
            }
            else
            {
                Vector2 posModified = panelControl.currentPanel.transform.localPosition;
                if (posModified.x < 0)
                {
                    panelControl.moveToNext();
                }
                else
                {
                    panelControl.moveToPrev();
                }
            }

            // The widest panel is drawn last so it appears in front; when no single panel is
            // strictly widest, the next panel is chosen.
            float prevSize = panelControl.prevPanel.GetComponent<RectTransform>().sizeDelta.x;
            float curSize = panelControl.currentPanel.GetComponent<RectTransform>().sizeDelta.x;
            float nextSize = panelControl.nextPanel.GetComponent<RectTransform>().sizeDelta.x;

            if (prevSize > curSize && prevSize > nextSize)
            {
                panelControl.prevPanel.transform.SetAsLastSibling();
            }
            else if (curSize > prevSize && curSize > nextSize)
            {
                panelControl.currentPanel.transform.SetAsLastSibling();
            }
            else
            {
                panelControl.nextPanel.transform.SetAsLastSibling();
            }
        }
    }
}
