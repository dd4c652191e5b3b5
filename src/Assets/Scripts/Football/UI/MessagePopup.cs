using UnityEngine;

public class MessagePopup : PopupController
{
}
