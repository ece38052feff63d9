using UnityEngine;

public class Goal : MonoBehaviour {
  
  /// <summary>
  /// Marks which side's goal this object is.
  /// </summary>
  public enum GoalType { MyGoal = 0, OppGoal = 1 };      // Type of goal this gameobject is
  
  public GoalType goalType;
}
