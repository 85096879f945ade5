/*
 * Adds rows to a notification list. Each call clones the panel template under the content object
 * and alternates its background between white and light grey against the previous row. It then
 * sets the text and an icon chosen by key, and trims the list to NotificationLimit. Start must run
 * first to cache the sound component used for the alert sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class Notifications : MonoBehaviour {
    public GameObject SoundsManager;
    public GameObject NotificationsContent;
    public GameObject NotificationPanel;
    public GameObject ArmyTrainingPanel;
    public GameObject NotificationsScoll;
    public Sprite TurretIcon;
    public Sprite LaserIcon;
    public Sprite MissileIcon;
    public Sprite FreezerIcon;
    public Sprite SuperTurretIcon;
    public Sprite ArmyIcon;
    public Sprite ArmyUpgradeIcon;
    public Sprite NewSoldierIcon;
    public Sprite InfoIcon;
    public bool NewSoldier;
    public bool ArmyTraining;
    public int NotificationLimit;
    private int NotificationCount;
    private Sounds SoundsComponent;
    private AudioSource AudioComponent;
    void Start () {
        SoundsComponent = SoundsManager.GetComponent<Sounds>();
        AudioComponent = SoundsComponent.GetComponent<AudioSource>();
        }
    public void AddNotification(string NotificationString, string NotificationIcon)
    {
        int childcount = NotificationsContent.transform.childCount;
        // The content object needs at least one child, since the previous row's colour is read
        // from the last child.
        GameObject lastcontent = NotificationsContent.gameObject.transform.GetChild(childcount - 1).gameObject;
        Image LastContentBkg = lastcontent.GetComponent<Image>();
        AudioComponent.PlayOneShot(SoundsComponent.Notification,1);
        GameObject MyNotificationPanel= Instantiate(NotificationPanel, new Vector3(0,0, 0) , NotificationPanel.transform.rotation);
        MyNotificationPanel.transform.parent =NotificationsContent.transform;
        MyNotificationPanel.transform.localScale = new Vector3(1, 1, 1);
        // Comparing against the last child's exact colour gives striped rows; a white predecessor
        // makes the new row 0.94 grey.
        if (LastContentBkg.color == new Color(1, 1, 1))
        {
            MyNotificationPanel.GetComponent<Image>().color= new Color(.94f, .94f , .94f);
        }
        else
        {
            MyNotificationPanel.GetComponent<Image>().color = new Color(1, 1, 1);
        }
        MyNotificationPanel.gameObject.SetActive(true);
        Image icon = MyNotificationPanel.gameObject.transform.GetChild(0).GetComponent<Image>();
        Text notificationText= MyNotificationPanel.gameObject.transform.GetChild(1).GetComponent<Text>();
        notificationText.text = NotificationString;
       // An unrecognised key leaves the template's own sprite; the checks are independent and at
       // most one can match.
       if(NotificationIcon=="army")
        {
            icon.sprite = ArmyIcon;
        }
        if (NotificationIcon == "turret")
        {
            icon.sprite = TurretIcon;
        }
        if (NotificationIcon == "laser")
        {
            icon.sprite = LaserIcon;
        }
        if (NotificationIcon == "freezer")
        {
            icon.sprite = FreezerIcon;
        }
        if(NotificationIcon=="missile")
        {
            icon.sprite = MissileIcon;
        }
        if (NotificationIcon == "superturret")
        {
            icon.sprite = SuperTurretIcon;
        }
        if (NotificationIcon == "armyupgrade")
        {
            icon.sprite = ArmyUpgradeIcon;
        }
        if (NotificationIcon == "newsoldier")
        {
            icon.sprite = NewSoldierIcon;
        }
        if (NotificationIcon == "info")
        {
            icon.sprite = InfoIcon;
        }
        RemoveExcessNotifications();
    }
    void RemoveExcessNotifications()
    {
        // Child 0 is excluded from the count and never removed. For example, limit 5 with 7
        // children gives 6, so child 1, the oldest row, is destroyed. Only one row goes per call.
        NotificationCount = NotificationsContent.transform.childCount;
        NotificationCount = NotificationCount - 1;
        if(NotificationCount>NotificationLimit)
        {
            Destroy(NotificationsContent.transform.GetChild(1).gameObject);
        }
    }
}
