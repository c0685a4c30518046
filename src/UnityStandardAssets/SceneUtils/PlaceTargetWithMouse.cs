using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        // A utility script to assist in prototyping
        // For accurate placement where you click the mouse, regardless of zoom and orientation
        public GameObject setTargetOn;
        public float surfaceOffset = 1.5f;

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    // Lifts the object off the hit surface along the surface normal, so a floor
                    // hit with the default 1.5 puts it 1.5 units above the floor.
                    transform.position = hit.point + hit.normal*surfaceOffset;

                    // SendMessage reaches only components on that object that have a SetTarget
                    // method.
                    if (setTargetOn != null)
                        setTargetOn.SendMessage("SetTarget", transform);
                }
            }
        }
    }
}
