/*
 * Drives a course-selection screen from PlayerPrefs: it sets each course image to a completed or
 * unlocked sprite, stores the course chosen for purchase under "courseInterested", and shows that
 * number in a label every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchasesManager : MonoBehaviour {

    public GameObject[] courses;

    public Sprite completedSprite;
    public Sprite lockedSprite;
    public Sprite unlockedSprite;

    public Text unlockLevelText;

    void Start() {
        UpdateCourseStatus();
    }

    void Update() {
        unlockLevelText.text = "Unlock\nLevel " + PlayerPrefs.GetInt("courseInterested");
    }

    public void UpdateCourseStatus() {
        // Keys are 1-based while array slots are 0-based, so courses[0] reads "completedCourse1";
        // a missing key returns 0 and keeps the unlocked sprite.
        for (int i = 1; i < courses.Length + 1; i++) {
            courses[i-1].GetComponent<Image>().sprite = unlockedSprite;

            if (PlayerPrefs.GetInt("completedCourse" + i) == 1) {
                courses[i-1].GetComponent<Image>().sprite = completedSprite;
            }
        }
    }

    public void PurchaseCourse(int course) {
        // BuyOneLevel reads this key to pick which level product to buy.
        PlayerPrefs.SetInt("courseInterested", course);
    }

    public void UnlockAll() {
        for (int i = 0; i < 12; i++) {
            PlayerPrefs.SetInt("purchasedCourse" + i, 1);
        }
    }
    public void LockAll() {
        for (int i = 0; i < 12; i++) {
            PlayerPrefs.SetInt("purchasedCourse" + i, 0);
        }
    }
}
