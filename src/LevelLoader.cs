/*
 * Turns on one entry of Levels during Awake. Outside testing, the saved CarLevelID becomes an
 * index: the IDs 2–3, 4–5 and 6–8 each count again from zero, 9 maps to 0, and IDs below 2 are
 * used as they are. When testing, the one-based levelNumber picks the entry instead.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour
{
		public GameObject[] Levels;
		public bool testingGame ;
		public int levelNumber;
		private int level;
		void Awake ()
		{
				if (!testingGame) {
						//Normal
						if (PlayerPrefs.GetInt ("CarLevelID") >= 2 && PlayerPrefs.GetInt ("CarLevelID") < 4) {
								print (PlayerPrefs.GetInt ("CarLevelID"));
								level = PlayerPrefs.GetInt ("CarLevelID") - 2;
						} else if (PlayerPrefs.GetInt ("CarLevelID") >= 4 && PlayerPrefs.GetInt ("CarLevelID") < 6) {
								print (PlayerPrefs.GetInt ("CarLevelID"));
								// For example, a CarLevelID of 5 falls in this range and gives
								// index 1.
								level = PlayerPrefs.GetInt ("CarLevelID") - 4;
						} else if (PlayerPrefs.GetInt ("CarLevelID") >= 6 && PlayerPrefs.GetInt ("CarLevelID") < 9) {
								print (PlayerPrefs.GetInt ("CarLevelID"));
								level = PlayerPrefs.GetInt ("CarLevelID") - 6;
						} else if (PlayerPrefs.GetInt ("CarLevelID") == 9) {
								print (PlayerPrefs.GetInt ("CarLevelID"));
								level=0;
						} else if (PlayerPrefs.GetInt ("CarLevelID") < 2) {
								print (PlayerPrefs.GetInt ("CarLevelID"));
								level = PlayerPrefs.GetInt ("CarLevelID");
						}
			
						// An ID of 10 or more matches no branch, so level keeps its default of 0.
						Levels[level].SetActive(true);
				} else {
						//Testing purpose
						Levels [levelNumber - 1].SetActive (true);
				}
		}
}
