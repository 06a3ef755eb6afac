/*
 * Marks a level-selector cube as playable or locked when it wakes, using the world and level
 * numbers in its object name, and shows that state through the material it loads. The name is read
 * in the form Menu_Cube_WW_LL: parts two and three of the underscore split give the numbers, and
 * getLevelName returns the WW_LL part. World 1 level 1 is always open, and higher worlds and world
 * 1 levels above 15 are locked. Any other level opens when SettingsManager reports the previous
 * level, formatted the same way, as unlocked.
 */
using System;
using UnityEngine;
public class LevelSelectorMenuItemBehaviour : MonoBehaviour
{
   
    public static String Material_Available = "Menu_Cube_Material";
    public static String Material_Locked = "Menu_Cube_Material_Locked";
    private bool isActive = false;

    void Awake()
    {

        String name = gameObject.name;
        // A name with fewer than four underscore-separated parts makes the indexing below throw; a
        // part that does not parse leaves its number at 0.
        String[] splittedName = name.Split(new char[] { '_' });

        int worldNumber = 0;
        int levelNumber = 0;

        int.TryParse(splittedName[2], out worldNumber);
        int.TryParse(splittedName[3], out levelNumber);

        if (worldNumber == 1 && levelNumber == 1)
        {
            SetActiveState(true);
        }
        else
        {
            if (worldNumber > 1)
            {
                SetActiveState(false);
            }
            else if (worldNumber == 1 && levelNumber > 15)
            {
                SetActiveState(false);
            }
            else
            {
                // Builds the key of the preceding level, e.g. world 1 level 5 gives "01_04".
                String levelToBeCompleted = worldNumber.ToString("00") + "_" + (levelNumber - 1).ToString("00");
                if (worldNumber == 2 && levelNumber == 1)
                {
                    levelToBeCompleted = "01_15";
                }

                if (worldNumber == 3 && levelNumber == 1)
                {
                    levelToBeCompleted = "01_15";
                }
				 
                if (SettingsManager.Instance.IsLevelUnlocked(levelToBeCompleted))
                {
                    SetActiveState(true);
                }
                else
                {
                    SetActiveState(false);
                }
            }

        }
    }


    private void SetActiveState(Boolean CubeIsActive)
    {
        if (!CubeIsActive)
        {
       
            isActive = false;
            // Materials are loaded by name from a Resources/Materials folder; the locked and
            // available names come from the static fields above.
            renderer.material = (Material)Resources.Load("Materials/" + Material_Locked, typeof(Material));
        }
        else
        {
            isActive = true;
            renderer.material = (Material)Resources.Load("Materials/" + Material_Available, typeof(Material));
        }

    }

    public String getLevelName()
    {
        // For "Menu_Cube_01_05" this returns "01_05".
        String name = gameObject.name.Replace("Menu_Cube_", String.Empty);
        return name;
    }

    public Boolean getIsActive()
    {
        return isActive;
    }
}
