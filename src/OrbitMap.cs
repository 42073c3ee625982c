/*
 * Pans and zooms a map camera from mouse or touch input, keeping the view inside bounds that widen
 * as it zooms in. Pointer down and up on this UI element set a flag that gates dragging and touch
 * input. Each frame, Update turns input into changes of the orbit coordinates and distance.
 * SetOrbit then clamps them and writes them to NavCam's position and its MenuNavCam child's field
 * of view. Awake places the camera at a fixed start before the first frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OrbitMap : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public float m_orbitX;
    public float m_orbitY;

    public float zoomFactor;

    public Transform NavCam;

    /// <summary>
    /// True between pointer down and up on this object; mouse dragging and all touch input count
    /// only then, while wheel zoom does not need it.
    /// </summary>
    bool clicked = false;

    /// <summary>
    /// Used directly as the camera's field of view in degrees and held to 40..90 by SetOrbit, so a
    /// smaller value is more zoomed in.
    /// </summary>
    public float distance;

    float MinX = 790f;
    float MaxX = 1200f;

    float MinY = -1500f;
    float MaxY = -1245f;

    float MinD = 40f;
    float MaxD = 90f;

    public Transform t;
    public Transform t1;

    public float horizontalSpeed = 20f;

    public float verticalSpeed = 20f;

    public float distanceSpeed = 50f;

    void Awake()
    {
        m_orbitX = 1039f;
        m_orbitY = -1065f;
        distance = 70f;
        SetOrbit();
    }

    void Update()
    {
        if (Application.isEditor)
        {
          
			if (Input.GetMouseButton(0) && clicked)
            {
                m_orbitX -= Input.GetAxis("Mouse X") * horizontalSpeed;
                m_orbitY -= Input.GetAxis("Mouse Y") * verticalSpeed;
            }

            // A wheel step of 0.1 gives zoomFactor 1 and cuts distance by 50, which SetOrbit then
            // bounds.
            zoomFactor = (Input.GetAxis("Mouse ScrollWheel") * 10);
            distance -= (zoomFactor * distanceSpeed);
        }
        else
        {
            if (clicked)
            {
                // A default Touch has zero delta, so nothing pans unless a moved touch is copied
                // in below.
                Touch touchZero = new Touch();
                bool isPanning = false;


                if (Input.touchCount == 1)
                {
                    touchZero = Input.GetTouch(0);
                    if (touchZero.phase == TouchPhase.Moved)
                    {
                        isPanning = true;
                    }
                }
				else if (Input.touchCount == 2)
				{
					// Store both touches.
					touchZero = Input.GetTouch(0);
					bool touchZeroMoved = false;
					bool touchOneMoved = false;

					if(touchZero.phase == TouchPhase.Moved)
					{
						isPanning = true;
						touchZeroMoved = true;

					}

					Touch touchOne = Input.GetTouch(1);
					if (touchOne.phase == TouchPhase.Moved)
					{
						// When only the second finger moved, it drives the pan instead of the
						// first.
						if(!touchZeroMoved)
                        {
							touchZero = touchOne;
							isPanning = true;
                        }

						touchOneMoved = true;

					}

					// Both fingers moving is a pinch, not a pan: spreading them from 200 to 250
					// pixels apart gives zoomFactor -50, so distance drops by 30 and the view
					// zooms in.
					if (touchZeroMoved && touchOneMoved)
					{
                        isPanning = false;
						Vector2 oldTouchPositionZero = touchZero.position - touchZero.deltaPosition;
						Vector2 oldTouchPositionOne = touchOne.position - touchOne.deltaPosition;

						float oldTouchDeltaMag = (oldTouchPositionZero - oldTouchPositionOne).magnitude;
						float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

						zoomFactor = oldTouchDeltaMag - touchDeltaMag;
                        distance -= -(zoomFactor * 0.6f);
					}
				}


                if (isPanning) {
                    // Touch pans at a tenth of the speed setting per pixel, 2 units per pixel with
                    // the default 20.
                    m_orbitX -= touchZero.deltaPosition.x * (horizontalSpeed*0.1f);
                    m_orbitY -= touchZero.deltaPosition.y * (verticalSpeed * 0.1f);
                }
            }
        }
        SetOrbit();
    }

    void SetOrbit()
    {
        distance = Mathf.Clamp(distance, MinD, MaxD);

        // zoom is 0 fully zoomed out and 100 fully zoomed in. At distance 65, zoom = 50, X may go
        // down to 440 and Y spans -1600 to -845.
        float zoom = (MaxD - distance) / (MaxD - MinD) * 100;

        m_orbitX = Mathf.Clamp(m_orbitX, MinX - zoom * 7, MaxX);
        m_orbitY = Mathf.Clamp(m_orbitY, MinY - zoom * 2, MaxY + zoom * 8);

        NavCam.localPosition = new Vector3(m_orbitX, m_orbitY, NavCam.localPosition.z);
        NavCam.Find("MenuNavCam").GetComponent<Camera>().fieldOfView = distance;
    }

    /// <summary>
    /// Fires only with an EventSystem in the scene and a raycast target on this object.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        clicked = true;
    }


    public void OnPointerUp(PointerEventData eventData)
    {
        clicked = false;
    }
}
