/*
 * Shows one player slot in the multiplayer lobby as a character model, a bike preview and a name.
 * SetPlayer receives the slot's LobbyInfo, or null when the slot is empty, which hides the model,
 * removes the bike and resets the name. When the player is ready, the lift animation plays Up, but
 * raisedLift is cleared only in Awake, so this happens once between Awakes. A LobbyInfo that
 * differs by reference from the last one and reports isLoaded rebuilds the bike from its ShopData
 * frame and wheel and dresses the character. The name text then turns green for ready or red
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayerSetup;

//added to the pan objects spawned in the multiplayer lobby
public class LobbyCharacter : MonoBehaviour
{
    public Transform characterHolder;
    public Transform bikeHolder;
    public Text nameText;

    /// <summary>
    /// This is set only after a full rebuild, so the rebuild runs once for each new LobbyInfo
    /// reference.
    /// </summary>
    private LobbyInfo lastLobbyInfo;

    public ShopCharacter shopCharacter;

    public Animator bikeLift;
    /// <summary>
    /// Makes sure the lift plays Up only once, however many times SetPlayer reports the player as
    /// ready.
    /// </summary>
    private bool raisedLift;



    //clear all members when loaded
    public void Awake()
    {
        nameText.text = "-";
        raisedLift = false;
        // Awake resets the slot to empty: dash name, lowered lift, no bike, and a hidden
        // character.
        bikeLift.Play("Down");

        foreach (Transform child in bikeHolder)
        {
            Destroy(child.gameObject);
        }
        shopCharacter.gameObject.SetActive(false);
    }

    //set no player without animation
    public void SetNoPlayer()
    {
        foreach (Transform child in bikeHolder)
        {
            Destroy(child.gameObject);
        }
        shopCharacter.gameObject.SetActive(false);
    }

    //recieve object containing biker cosmetics
    public void SetPlayer(LobbyInfo lobbyInfo)
    {
        //hide character and destroy bike when leaving
        if (lobbyInfo == null)
        {
            shopCharacter.gameObject.SetActive(false);

            foreach (Transform child in bikeHolder)
            {
                Destroy(child.gameObject);
            }

            nameText.text = "-";

            // Returning here skips the lift and name steps below.
            return;
        }

        //set anim when biker has marked ready
        if (!raisedLift && lobbyInfo != null && lobbyInfo.isReady)
        {
            raisedLift = true;
            bikeLift.Play("Up");
        }

        //set components to match the new player, it replays the loading anim
        if (lobbyInfo != lastLobbyInfo && lobbyInfo != null && lobbyInfo.isLoaded)
        {
            // The character is shown before the frame and wheel checks, so it stays visible even
            // when those checks return early.
            shopCharacter.gameObject.SetActive(true);

            foreach (Transform child in bikeHolder)
            {
                Destroy(child.gameObject);
            }

            if (lobbyInfo != null)
            {
                if (lobbyInfo.frame == null || lobbyInfo.frame.Equals(string.Empty))
                {
                    // Returning before lastLobbyInfo is assigned means a later call with the same
                    // info tries the rebuild again; this call also skips the name update.
                    return;
                }
                if (lobbyInfo.wheel == null || lobbyInfo.wheel.Equals(string.Empty))
                {
                    return;
                }

                //spawn preview tool prefab of bike
                Frame frame = ShopData.Instance.GetFrame(lobbyInfo.frame);
                Wheel wheel = ShopData.Instance.GetWheel(lobbyInfo.wheel);
                GameObject g = Instantiate(frame.shopPrefab);
                // Assigning parent keeps the world pose, so the local position, rotation and scale
                // are then reset explicitly, with the scale set to 0.8 on every axis.
                g.transform.parent = bikeHolder;
                g.transform.localPosition = Vector3.zero;
                g.transform.localRotation = Quaternion.Euler(0, 0, 0);
                g.transform.localScale = new Vector3(.8f, .8f, .8f);

                ShopRendererStore renderStore = g.GetComponent<ShopRendererStore>();
                renderStore.SetMaterial(frame.shader);
                renderStore.SetWheels(wheel);

                // Searches every child of this slot, including the new bike, and applies the
                // wheel's shader to each wheel renderer it finds.
                ShopWheelRenderer[] wheelRenderers = GetComponentsInChildren<ShopWheelRenderer>();
                for (int i = 0; i < wheelRenderers.Length; i++)
                {
                    wheelRenderers[i].SetMaterial(wheel.shader);
                }




                Head head = ShopData.Instance.GetHead(lobbyInfo.head);
                Helmet helmet = ShopData.Instance.GetHelmet(lobbyInfo.helmet);
                Outfit outfit = ShopData.Instance.GetOutfit(lobbyInfo.outfit);
                Armour armour = ShopData.Instance.GetArmour(lobbyInfo.armour);
                shopCharacter.SetCharacter(head, helmet, outfit, armour);
            }
            else
            {
                shopCharacter.gameObject.SetActive(false);
            }

            lastLobbyInfo = lobbyInfo;
        }

        if (lobbyInfo != null)
        {
            // The displayed name comes from the owner of the LobbyInfo's photonView, not from a
            // field on LobbyInfo.
            nameText.text = lobbyInfo.photonView.owner.name;
            Color c = nameText.color;
            if (lobbyInfo.isReady)
            {
                c = Color.green;
            }
            else
            {
                c = Color.red;
            }
            nameText.color = c;
        }
        else
        {
            nameText.color = Color.white;
            nameText.text = "-";
        }
    }
}
