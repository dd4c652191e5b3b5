using UnityEngine;

public class UIEnhancedImageButton : MonoBehaviour
{
}
