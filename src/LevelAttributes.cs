/*
 * Counts the collectible and challenge placeholders under a level's Items children on Awake and
 * exposes the counts as level objectives. Each count is the number of direct children of one named
 * parent object, and a missing parent gives zero. In the editor it also checks the level layout
 * and logs errors or warnings; builds skip these checks. Until Awake has run, every getter returns
 * zero.
 */
using UnityEngine;

//Attach to every level to define specific attributes
public class LevelAttributes : MonoBehaviour {
	
	public MAP_ID mapId;
	
	/// <summary>
	/// Set only in Awake from child counts, so other scripts read them through the getters below.
	/// </summary>
	int objectiveNumTickets;
	int objectiveNumStars;
	int objectiveNumEasyChallenges;
	int objectiveNumNormalChallenges;
	public float competitionLengthOverride; //only for development

	public int ObjectiveNumTickets() {
		return objectiveNumTickets;
	}
	public int ObjectiveNumStars() {
		return objectiveNumStars;
	}
	public int ObjectiveNumEasyChallenges() {
		return objectiveNumEasyChallenges;
	}
	
	public int ObjectiveNumNormalChallenges() {
		return objectiveNumNormalChallenges;
	}
	
	//Init
	public void Awake() {
		if (Application.isEditor) {
			// Find resolves a path relative to this object, so the spawn point must be a direct
			// child with exactly this name.
			Transform playerSpawnPoint = transform.Find("PlayerSpawnPoint");
			if (playerSpawnPoint == null) {
				Debug.LogError("There needs to be one active PlayerSpawnPoint script in the level.");
			}		
			
			Transform itemsHealthPHparent = transform.Find("Items/HealthPHs");
			if (itemsHealthPHparent == null) {
				Debug.LogWarning("No Items/HealthPHs found in level.");			
			}		
		}
		
		Transform itemsTicketsPHparent = transform.Find("Items/TicketPHs");
		if (itemsTicketsPHparent == null) {
			if (Application.isEditor) {
				Debug.LogWarning("No Items/TicketPHs found in level.");
			}
			objectiveNumTickets = 0;
		} else {
			// childCount counts direct children only: a TicketPHs parent with 5 placeholders, each
			// holding its own mesh child, gives 5.
			objectiveNumTickets = itemsTicketsPHparent.childCount;
		}
		 
		Transform itemsStarsPHparent = transform.Find("Items/StarPHs");
		if (itemsStarsPHparent == null) {
			if (Application.isEditor) {
				Debug.LogWarning("No Items/StarPHs found in level.");
			}
			objectiveNumStars = 0;
		} else {
			objectiveNumStars= itemsStarsPHparent.childCount;
		}
		
		Transform itemsNormalChallengePHparent = transform.Find("Items/NormalChallengePHs");
		if (itemsNormalChallengePHparent == null) {
			if (Application.isEditor) {
				Debug.LogWarning("No Items/NormalChallengePHs found in level.");
			}
			objectiveNumNormalChallenges = 0;
		} else {
			objectiveNumNormalChallenges= itemsNormalChallengePHparent.childCount;
		}
		
		Transform itemsEasyChallengePHparent = transform.Find("Items/EasyChallengePHs");
		if (itemsEasyChallengePHparent == null) {
			if (Application.isEditor) {
				Debug.LogWarning("No Items/EasyChallengePHs found in level.");
			}
			objectiveNumEasyChallenges = 0;
		} else {
			objectiveNumEasyChallenges= itemsEasyChallengePHparent.childCount;
		}
		
		if (Application.isEditor) {
			// Easy and normal challenges must pair up; with 3 easy and 2 normal this logs an error
			// in the editor, but the level still runs with those counts.
			if (objectiveNumNormalChallenges != objectiveNumEasyChallenges) {
				Debug.LogError("Inconsistent number of challenges in Items/EasyChallengePHs and Items/NormalChallengePHs found in level.");			
			}
		}
	}
}
