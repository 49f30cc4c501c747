/// <summary>
/// Scr_PointerBlockHit
/// 
/// This script is for raycasting on the player clicking the screen and if 
/// colliding with a block, calles the player controller to hit the colliding 
/// block.
/// </summary>
using UnityEngine;
///<summary>
///This sript uses the controller on the gameobject to deterimines how to compute
///the clicks from the user.
///<summary>
[RequireComponent (typeof (Scr_PlayerController))]
public class Scr_PointerBlockHit : MonoBehaviour {

    #region Public Variable

    /// <summary>
    /// This is a layer index, not a mask; the raycast turns it into the mask 1 &lt;&lt;
    /// m_blockCollisionLayer.
    /// </summary>
    public int m_blockCollisionLayer;       //layer int for the collision layer

    public Scr_FAQ m_faqHack;
    #endregion
    #region Private Variables

    private Scr_PlayerController m_playerComponent; //variable to component reference to the Scr_PlayerController
    private RaycastHit m_rayHitInfo;                //variable to get infomation from a ray
    #endregion

    // Awake is called before the first frame update
    private void Awake(){

        //initilize the varible to the component
        m_playerComponent = GetComponent<Scr_PlayerController> ();
        //initilizing raycasthit
        m_rayHitInfo = new RaycastHit ();
    }
    // Update is called once per frame
    private void Update(){

        //Iterating through touch points
        for (int i = 0; i < Input.touchCount; ++i) {
            //if touch point in the began state
            if (Input.GetTouch (i).phase == TouchPhase.Began) {

                //Allows the user to click and close the faq
                if (m_faqHack.IsFAQActive())
                {
                    // The same touch that closes the FAQ still goes on to raycast, so it can also
                    // hit a block.
                    m_faqHack.HideFAQ();
                }
                //Raycasting from the camera to the touch position in the screen. 
                //If the collider is within our block collection the component 
                //from the hit block is grabed and sent to component to run code 
                //for the player clicking the screen.
                if (Physics.Raycast(Camera.main.ScreenPointToRay (Input.GetTouch (i).position), out m_rayHitInfo, Mathf.Infinity, 1 << m_blockCollisionLayer))
                {
                    // Only touches that begin this frame count; holding or dragging does not
                    // repeat hits. An object on the block layer with no Scr_Block passes null to
                    // BlockTouch.
                    m_playerComponent.BlockTouch(m_rayHitInfo.transform.GetComponent<Scr_Block>());
                }
            }
        }
    }
}
