/*
 * Scores bike tricks into combos and keeps run-wide trick statistics. Static tables map BIKE_TRICK
 * and BIKE_TRICK_FAMILY values to names, formats, instructions, types and variant flags. A trick
 * report either grows the pending trick or, once allowed, replaces it, moving the old trick into
 * the combo's name history and score. Per-trick value factors make repeated tricks cheaper.
 * AwardCombo commits the combo at once or banks it for Update to commit after a timeout, adding
 * its length-multiplied score to the total, while CancelCombo discards it. Combo tallies and
 * factors reach the run-level copies only on award, and _Start resets all state.
 */
using System;
using System.Collections;
using UnityEngine;

public class BikeTrick : MonoBehaviour
{
	/// <summary>
	/// Seconds on the level-load clock between AwardCombo starting the bank and Update committing
	/// it. With 1, a combo banked at 10.0 s is awarded on the first frame after 11.0 s.
	/// </summary>
	public float comboBankingTimeout = 1f;
	public CameraMan cameraMan;
	public Bicycle bicycle;
	public SoundFXManager soundFXManager;
	public Transform playerTransform;
	/// <summary>
	/// When true and the combo has more than one trick, the live score text shows the committed and
	/// pending points separately instead of their sum.
	/// </summary>
	public bool showDetailedComboScore;
	/// <summary>
	/// Join patterns for the combo history. The "..." forms mark that older tricks were dropped,
	/// and the forms ending in "+" leave room for a pending trick shown separately.
	/// </summary>
	private string str_0_p_1 = "{0} + {1}";
	private string str_0_p_1_p_2 = "{0} + {1} + {2}";
	private string str_dot_p_0_p_1_p_2 = "... + {0} + {1} + {2}";
	private string str_dot_p_0_p_1 = "... + {0} + {1}";
	private string str_0_p = "{0} +";
	private string str_0_p_1_p = "{0} + {1} +";
	private string str_0_p_1_p_2_p = "{0} + {1} + {2} +";
	private string str_dot_p_0_p_1_p_2_p = "... + {0} + {1} + {2} +";
	private string str_dot_p_0_p_1_p = "... + {0} + {1} +";
	/// <summary>
	/// Texts for the lost and won announcements. N0 inserts the current culture's group separators,
	/// so 1234 shows as "1,234" in English cultures.
	/// </summary>
	private string stringFormatLastLostTricks = "{0:N0} Tricks Lost";
	private string stringFormatLastLostTrick = "Trick Lost";
	private string stringFormatLastComboScore = "{0:N0}";
	private string stringFormatLastWonTricks = "{0:N0} Tricks";
	private const string comboPendingTrickStringShortFormat = "{0}";
	private const string comboPendingTrickStringTimedMediumFormat = "{1:0.#} {0}";
	private const string comboPendingTrickStringTimedLongRoundableFormat = "{1:0.#} sec {0}";
	private const string comboPendingTrickStringTimedLongFormat = "{1:0.0} sec {0}";
	private const string comboPendingTrickStringDistanceMediumFormat = "{1:0.0}m {0}";
	private const string comboPendingTrickStringIntegerMediumFormat = "{1:0}x {0}";
	private const string comboPendingScoreMultiFormat = "{0:N0} x{1}";
	private const string comboPendingScoreMultiDetailedFormat = "{0:N0} + {1:N0} x{2}";
	private const string comboPendingScoreFormat = "{0:N0}";
	private const string comboPendingLengthFormat = "{0:N0} Tricks";
	/// <summary>
	/// Blank value for the history and pending strings. A pending short string equal to it means
	/// there is no pending trick to move into the history.
	/// </summary>
	private static string emptyString = string.Empty;
	/// <summary>
	/// Base points per trick. GetTrickValue scales each one by the trick's dynamic factor and by
	/// its measured amount or, for grabs and spins, also by jump height.
	/// </summary>
	public int backflipValue;
	public int frontflipValue;
	public int manualValue;
	public int fakieManualValue;
	public int endoValue;
	public int fakieEndoValue;
	public int pogoValue;
	public int frontPogoValue;
	public int bigDropValue;
	public int bigAirValue;
	public int longAirValue;
	public int grindTransferValue;
	public int railRideValue;
	public int fakieRailRideValue;
	public int railManualValue;
	public int fakieRailManualValue;
	public int railEndoValue;
	public int fakieRailEndoValue;
	public int fiftyFiftyGrindValue;
	public int fakieFiftyFiftyGrindValue;
	public int stalledFiftyFiftyGrindValue;
	public int feebleGrindValue;
	public int fakieFeebleGrindValue;
	public int stalledFeebleGrindValue;
	public int smithGrindValue;
	public int fakieSmithGrindValue;
	public int stalledSmithGrindValue;
	public int icepickGrindValue;
	public int fakieIcepickGrindValue;
	public int stalledIcepickGrindValue;
	public int toothpickGrindValue;
	public int fakieToothpickGrindValue;
	public int stalledToothpickGrindValue;
	public int supermanSeatGrabValue;
	public int threesixtyValue;
	public int tailwhipValue;
	public int tabletopValue;
	public int cancanValue;
	public int barspinValue;
	public int nohanderValue;
	public int decadeValue;
	/// <summary>
	/// Lookup tables indexed by the enum's integer value: 42 slots for BIKE_TRICK and 23 for
	/// BIKE_TRICK_FAMILY, with slot 0 being NONE. Each table is built on first use and rebuilt
	/// after OnDestroy sets it to null.
	/// </summary>
	private static BIKE_TRICK_FAMILY[] bikeTrickFamilyMappings;
	private static string[] bikeTrickLongStringMappings;
	private static string[] bikeTrickShortStringMappings;
	private static string[] bikeTrickFamilyStringMappings;
	private static string[] bikeTrickFamilyFormatMappings;
	private static string[] bikeTrickFamilyAccelerometerInstructionStringMappings;
	private static string[] bikeTrickFamilyStickInstructionStringMappings;
	private static bool[] bikeTrickFamilyHasVarientMappings;
	private static BIKE_TRICK_TYPE[] bikeTrickFamilyTypeMappings;
	/// <summary>
	/// True from AwardCombo until the combo is committed or reset. While it is set, Update waits
	/// for the timeout, and any new trick commits the banked combo first.
	/// </summary>
	private bool isBankingCombo;
	private bool isSloppy;
	private float bankingStartTime;
	private int totalScore;
	private int comboTotalScore;
	/// <summary>
	/// Points of the trick still in progress. They join comboTotalScore only when another trick
	/// replaces it, but GetComboScore already counts them.
	/// </summary>
	private int comboPendingTrickScore;
	/// <summary>
	/// Accumulated amount (seconds, count or distance) of the pending trick. Its name text and
	/// score are rebuilt from this value on every increment.
	/// </summary>
	private float comboPendingTrickParam;
	/// <summary>
	/// Amount gathered by a different incrementing trick while it tries to replace the pending one.
	/// It must pass TrickParamMeetsMinimumRequiredToOvertake first.
	/// </summary>
	private float comboOvertakingTrickParam;
	/// <summary>
	/// Pending trick names in the three styles. An empty medium string means there is no pending
	/// trick, which GetComboLength relies on.
	/// </summary>
	private string comboPendingTrickLongString;
	private string comboPendingTrickMediumString;
	private string comboPendingTrickShortString;
	/// <summary>
	/// The last three committed trick names of the combo, oldest first, in short and medium styles.
	/// </summary>
	private string[] comboShortStrings;
	private string[] comboMediumStrings;
	/// <summary>
	/// Committed tricks in the combo, not counting the pending one. It may exceed 3, in which case
	/// only the latest three names are kept.
	/// </summary>
	private int comboLength;
	private bool shouldShowComboScore;
	/// <summary>
	/// Awarded combos in this run, and the sum over them of distinct BIKE_TRICK values used; the
	/// average methods divide one by the other.
	/// </summary>
	private float totalNumCombos;
	private float sumOfComboVarieties;
	/// <summary>
	/// Per-combo counts by trick and by family. Family counts are added to mainBikeTrickFamilyTally
	/// only when the combo is awarded.
	/// </summary>
	private int[] comboBikeTrickTally;
	private int[] comboBikeTrickFamilyTally;
	private int[] mainBikeTrickFamilyTally;
	/// <summary>
	/// Score multipliers per trick. The combo copy changes as tricks are done; it is copied to the
	/// main copy on award, or restored from it on cancel.
	/// </summary>
	private float[] dynamicComboTrickValueFactors;
	private float[] dynamicMainTrickValueFactors;
	/// <summary>
	/// The trick currently pending, and the different trick gathering amount to replace it.
	/// </summary>
	private BIKE_TRICK latestTrick;
	private BIKE_TRICK latestOvertakingTrick;
	/// <summary>
	/// Number of committed names the history arrays hold. The string builders index from it to
	/// reach the newest entries.
	/// </summary>
	private int comboStringsArraySize = 3;
	/// <summary>
	/// Returns the display name for a trick: LONG style uses the long table, and every other style
	/// uses the short one. Both tables are filled on the first call. The trick's integer value
	/// indexes them directly, so a value outside 0 to 41 throws.
	/// </summary>
	public static string GetTrickString(BIKE_TRICK trick, BIKE_TRICK_STRING_STYLE stringStyle)
	{
		if (bikeTrickShortStringMappings == null)
		{
			bikeTrickShortStringMappings = new string[42];
			bikeTrickShortStringMappings[0] = "*None*";
			bikeTrickShortStringMappings[1] = "Back Flip";
			bikeTrickShortStringMappings[2] = "Front Flip";
			bikeTrickShortStringMappings[3] = "Manual";
			bikeTrickShortStringMappings[4] = "Fakie Manual";
			bikeTrickShortStringMappings[5] = "Endo";
			bikeTrickShortStringMappings[6] = "Fakie Endo";
			bikeTrickShortStringMappings[7] = "Pogo";
			bikeTrickShortStringMappings[8] = "Front Pogo";
			bikeTrickShortStringMappings[9] = "Big Drop";
			bikeTrickShortStringMappings[10] = "Big Air";
			bikeTrickShortStringMappings[11] = "Long Air";
			bikeTrickShortStringMappings[12] = "Rail Transfer";
			bikeTrickShortStringMappings[13] = "Rail Ride";
			bikeTrickShortStringMappings[14] = "Fakie Rail Ride";
			bikeTrickShortStringMappings[15] = "Rail Manual";
			bikeTrickShortStringMappings[16] = "Fakie Rail Manual";
			bikeTrickShortStringMappings[17] = "Rail Endo";
			bikeTrickShortStringMappings[18] = "Fakie Rail Endo";
			bikeTrickShortStringMappings[19] = "50-50";
			bikeTrickShortStringMappings[20] = "Fakie 50-50";
			bikeTrickShortStringMappings[21] = "50-50 Stall";
			bikeTrickShortStringMappings[22] = "Feeble";
			bikeTrickShortStringMappings[23] = "Fakie Feeble";
			bikeTrickShortStringMappings[24] = "Feeble Stall";
			bikeTrickShortStringMappings[25] = "Smith";
			bikeTrickShortStringMappings[26] = "Fakie Smith";
			bikeTrickShortStringMappings[27] = "Smith Stall";
			bikeTrickShortStringMappings[28] = "Icepick";
			bikeTrickShortStringMappings[29] = "Fakie Icepick";
			bikeTrickShortStringMappings[30] = "Icepick Stall";
			bikeTrickShortStringMappings[31] = "Toothpick";
			bikeTrickShortStringMappings[32] = "Fakie Toothpick";
			bikeTrickShortStringMappings[33] = "Toothpick Stall";
			bikeTrickShortStringMappings[34] = "Superman";
			bikeTrickShortStringMappings[35] = "360";
			bikeTrickShortStringMappings[36] = "Tail Whip";
			bikeTrickShortStringMappings[37] = "Table Top";
			bikeTrickShortStringMappings[38] = "CanCan";
			bikeTrickShortStringMappings[39] = "Barspin";
			bikeTrickShortStringMappings[40] = "No-Hander";
			bikeTrickShortStringMappings[41] = "Decade";
		}
		// Long names equal the short ones except for the plain grinds, the seat grab and the
		// CanCan, which get fuller names. The short table must already be filled, since most
		// entries copy from it.
		if (bikeTrickLongStringMappings == null)
		{
			bikeTrickLongStringMappings = new string[42];
			bikeTrickLongStringMappings[0] = bikeTrickShortStringMappings[0];
			bikeTrickLongStringMappings[1] = bikeTrickShortStringMappings[1];
			bikeTrickLongStringMappings[2] = bikeTrickShortStringMappings[2];
			bikeTrickLongStringMappings[3] = bikeTrickShortStringMappings[3];
			bikeTrickLongStringMappings[4] = bikeTrickShortStringMappings[4];
			bikeTrickLongStringMappings[5] = bikeTrickShortStringMappings[5];
			bikeTrickLongStringMappings[6] = bikeTrickShortStringMappings[6];
			bikeTrickLongStringMappings[7] = bikeTrickShortStringMappings[7];
			bikeTrickLongStringMappings[8] = bikeTrickShortStringMappings[8];
			bikeTrickLongStringMappings[9] = bikeTrickShortStringMappings[9];
			bikeTrickLongStringMappings[10] = bikeTrickShortStringMappings[10];
			bikeTrickLongStringMappings[11] = bikeTrickShortStringMappings[11];
			bikeTrickLongStringMappings[12] = bikeTrickShortStringMappings[12];
			bikeTrickLongStringMappings[13] = bikeTrickShortStringMappings[13];
			bikeTrickLongStringMappings[14] = bikeTrickShortStringMappings[14];
			bikeTrickLongStringMappings[15] = bikeTrickShortStringMappings[15];
			bikeTrickLongStringMappings[16] = bikeTrickShortStringMappings[16];
			bikeTrickLongStringMappings[17] = bikeTrickShortStringMappings[17];
			bikeTrickLongStringMappings[18] = bikeTrickShortStringMappings[18];
			bikeTrickLongStringMappings[19] = "50-50 Grind";
			bikeTrickLongStringMappings[20] = bikeTrickShortStringMappings[20];
			bikeTrickLongStringMappings[21] = bikeTrickShortStringMappings[21];
			bikeTrickLongStringMappings[22] = "Feeble Grind";
			bikeTrickLongStringMappings[23] = bikeTrickShortStringMappings[23];
			bikeTrickLongStringMappings[24] = bikeTrickShortStringMappings[24];
			bikeTrickLongStringMappings[25] = "Smith Grind";
			bikeTrickLongStringMappings[26] = bikeTrickShortStringMappings[26];
			bikeTrickLongStringMappings[27] = bikeTrickShortStringMappings[27];
			bikeTrickLongStringMappings[28] = "Icepick Grind";
			bikeTrickLongStringMappings[29] = bikeTrickShortStringMappings[29];
			bikeTrickLongStringMappings[30] = bikeTrickShortStringMappings[30];
			bikeTrickLongStringMappings[31] = "Toothpick Grind";
			bikeTrickLongStringMappings[32] = bikeTrickShortStringMappings[32];
			bikeTrickLongStringMappings[33] = bikeTrickShortStringMappings[33];
			bikeTrickLongStringMappings[34] = "Superman Seatgrab";
			bikeTrickLongStringMappings[35] = bikeTrickShortStringMappings[35];
			bikeTrickLongStringMappings[36] = bikeTrickShortStringMappings[36];
			bikeTrickLongStringMappings[37] = bikeTrickShortStringMappings[37];
			bikeTrickLongStringMappings[38] = "No-Footer CanCan";
			bikeTrickLongStringMappings[39] = bikeTrickShortStringMappings[39];
			bikeTrickLongStringMappings[40] = bikeTrickShortStringMappings[40];
			bikeTrickLongStringMappings[41] = bikeTrickShortStringMappings[41];
		}
		if (stringStyle == BIKE_TRICK_STRING_STYLE.LONG)
		{
			return bikeTrickLongStringMappings[(int)trick];
		}
		return bikeTrickShortStringMappings[(int)trick];
	}

	/// <summary>
	/// Formats a trick with its amount using its family's format. For example, a 2.5 second manual
	/// in LONG style gives "2.5 sec Manual", while SHORT style gives just "Manual".
	/// </summary>
	public static string GetTrickString(BIKE_TRICK trick, float param, BIKE_TRICK_STRING_STYLE stringStyle)
	{
		BIKE_TRICK_FAMILY bikeTrickFamily = GetBikeTrickFamily(trick);
		return string.Format(GetTrickFamilyStringFormat(bikeTrickFamily, param, stringStyle), GetTrickString(trick, stringStyle), param);
	}

	/// <summary>
	/// Same as the trick overload but uses the family's name, such as "Big Air" for the amplitude
	/// family.
	/// </summary>
	public static string GetTrickFamilyString(BIKE_TRICK_FAMILY trick_family, float param, BIKE_TRICK_STRING_STYLE stringStyle)
	{
		return string.Format(GetTrickFamilyStringFormat(trick_family, param, stringStyle), GetTrickFamilyString(trick_family), param);
	}

	/// <summary>
	/// Chooses a composite format where {0} is the name and {1} the amount. The table only sets the
	/// base kind per family; the returned format depends on style and amount. Any case not matched
	/// falls back to "{0}", the bare name.
	/// </summary>
	private static string GetTrickFamilyStringFormat(BIKE_TRICK_FAMILY trick_family, float param, BIKE_TRICK_STRING_STYLE stringStyle)
	{
		if (bikeTrickFamilyFormatMappings == null)
		{
			bikeTrickFamilyFormatMappings = new string[23];
			bikeTrickFamilyFormatMappings[0] = "{0}";
			bikeTrickFamilyFormatMappings[1] = "{1:0}x {0}";
			bikeTrickFamilyFormatMappings[2] = "{1:0}x {0}";
			bikeTrickFamilyFormatMappings[3] = "{1:0.#} {0}";
			bikeTrickFamilyFormatMappings[4] = "{1:0.#} {0}";
			bikeTrickFamilyFormatMappings[5] = "{1:0}x {0}";
			bikeTrickFamilyFormatMappings[6] = "{1:0}x {0}";
			bikeTrickFamilyFormatMappings[7] = "{1:0.0}m {0}";
			bikeTrickFamilyFormatMappings[8] = "{1:0.0}m {0}";
			bikeTrickFamilyFormatMappings[9] = "{1:0.#} {0}";
			bikeTrickFamilyFormatMappings[10] = "{1:0.#} {0}";
			bikeTrickFamilyFormatMappings[11] = "{1:0.#} {0}";
			bikeTrickFamilyFormatMappings[12] = "{1:0.#} {0}";
			bikeTrickFamilyFormatMappings[14] = "{1:0.#} {0}";
			bikeTrickFamilyFormatMappings[13] = "{1:0.#} {0}";
			bikeTrickFamilyFormatMappings[15] = "{1:0}x {0}";
			bikeTrickFamilyFormatMappings[16] = "{1:0}x {0}";
			bikeTrickFamilyFormatMappings[17] = "{1:0}x {0}";
			bikeTrickFamilyFormatMappings[18] = "{1:0}x {0}";
			bikeTrickFamilyFormatMappings[19] = "{1:0}x {0}";
			bikeTrickFamilyFormatMappings[20] = "{1:0}x {0}";
			bikeTrickFamilyFormatMappings[21] = "{1:0}x {0}";
			bikeTrickFamilyFormatMappings[22] = "{1:0}x {0}";
		}
		// For the 360 family the returned text is the degree count itself, with no placeholders,
		// so formatting it yields only that number. Amount 2 gives "720", and amounts of 1 or less
		// give "360", in every style.
		if (trick_family == BIKE_TRICK_FAMILY.THREESIXTY)
		{
			return (360f * Mathf.Max(1f, param)).ToString();
		}
		// SHORT style never enters this branch, so it always gets the bare name.
		if (stringStyle == BIKE_TRICK_STRING_STYLE.MEDIUM || stringStyle == BIKE_TRICK_STRING_STYLE.LONG || stringStyle == BIKE_TRICK_STRING_STYLE.CHALLENGE_DIALOGUE)
		{
			// Count formats show the count only when it is above 1. A tailwhip done 3 times gives
			// "3x Tail Whip"; done once it gives "Tail Whip".
			if (bikeTrickFamilyFormatMappings[(int)trick_family] == "{1:0}x {0}")
			{
				if (param > 1f)
				{
					return "{1:0}x {0}";
				}
			}
			else if (bikeTrickFamilyFormatMappings[(int)trick_family] == "{1:0.#} {0}")
			{
				// Timed formats vary by style. 2.5 seconds reads "2.5 sec" in LONG and
				// CHALLENGE_DIALOGUE and "2.5" in MEDIUM. With 2.0, LONG keeps "2.0" while the
				// other two drop the decimal to "2".
				if (param > 0f)
				{
					if (stringStyle == BIKE_TRICK_STRING_STYLE.LONG)
					{
						return "{1:0.0} sec {0}";
					}
					if (stringStyle == BIKE_TRICK_STRING_STYLE.CHALLENGE_DIALOGUE)
					{
						return "{1:0.#} sec {0}";
					}
					return "{1:0.#} {0}";
				}
			}
			else if (bikeTrickFamilyFormatMappings[(int)trick_family] == "{1:0.0}m {0}" && param > 0f)
			{
				return "{1:0.0}m {0}";
			}
		}
		return "{0}";
	}

	/// <summary>
	/// Returns the name and how-to text for a family, using the stick table when the player's
	/// controls are STICK and the accelerometer table otherwise. Each table is built the first time
	/// it is needed, so a change of control type builds the other table on its next call.
	/// </summary>
	private static string GetTrickFamilyInstructionsString(BIKE_TRICK_FAMILY trick_family)
	{
		if (GlobalGameOptions.GetPlayerControlsType() == PLAYER_CONTROLS_TYPE.STICK)
		{
			if (bikeTrickFamilyStickInstructionStringMappings == null)
			{
				bikeTrickFamilyStickInstructionStringMappings = new string[23];
				bikeTrickFamilyStickInstructionStringMappings[0] = "*None*";
				// Each text carries inline bracketed tags before the name, the optional difficulty
				// note and the description. The name comes from GetTrickFamilyString, so the
				// family name table is built first if needed.
				bikeTrickFamilyStickInstructionStringMappings[1] = string.Format("[#ff4400ff]{0} [#ff0000ff](Hard Only)\n[#ffffffff]Push stick up to lean backwards while airborne."
				, GetTrickFamilyString(BIKE_TRICK_FAMILY.BACKFLIP));
				bikeTrickFamilyStickInstructionStringMappings[2] = string.Format("[#ff4400ff]{0} [#ff0000ff](Hard Only)\n[#ffffffff]Push stick down to lean forwards while airborne."
				, GetTrickFamilyString(BIKE_TRICK_FAMILY.FRONTFLIP));
				bikeTrickFamilyStickInstructionStringMappings[3] = string.Format("[#ff4400ff]{0} [#ff0000ff](Hard Only)\n[#ffffffff]Hold Jump Button and push stick up to lean backwards onto rear wheel."
				, GetTrickFamilyString(BIKE_TRICK_FAMILY.MANUAL));
				bikeTrickFamilyStickInstructionStringMappings[4] = string.Format("[#ff4400ff]{0} [#ff0000ff](Hard Only)\n[#ffffffff]Hold Jump Button and push stick down to lean forwards onto front wheel."
				, GetTrickFamilyString(BIKE_TRICK_FAMILY.ENDO));
				bikeTrickFamilyStickInstructionStringMappings[5] = string.Format("[#ff4400ff]{0} [#ff0000ff](Hard Only)\n[#ffffffff]Do a Manual then jump to hop on your rear wheel."
				, GetTrickFamilyString(BIKE_TRICK_FAMILY.POGO));
				bikeTrickFamilyStickInstructionStringMappings[6] = string.Format("[#ff4400ff]{0} [#ff0000ff](Hard Only)\n[#ffffffff]Do an Endo then jump to hop on your front wheel."
				, GetTrickFamilyString(BIKE_TRICK_FAMILY.FRONTPOGO));
				bikeTrickFamilyStickInstructionStringMappings[7] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Do a jump that is very long or high."
				, GetTrickFamilyString(BIKE_TRICK_FAMILY.AMPLITUDE));
				bikeTrickFamilyStickInstructionStringMappings[8] = string.Format("[#ff4400ff]{0}\n[#ffffffff]While grinding jump from one rail to another rail."
				, GetTrickFamilyString(BIKE_TRICK_FAMILY.GRINDTRANSFER));
				bikeTrickFamilyStickInstructionStringMappings[9] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Grind Button Up before landing on a rail."
				, GetTrickFamilyString(BIKE_TRICK_FAMILY.RAILRIDE));
				bikeTrickFamilyStickInstructionStringMappings[10] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Grind Button Down before landing on a rail to grind on both pegs."
				, GetTrickFamilyString(BIKE_TRICK_FAMILY.FIFTYFIFTYGRIND));
				bikeTrickFamilyStickInstructionStringMappings[11] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Grind Button Left before landing on a rail to grind on rear peg and front wheel."
				, GetTrickFamilyString(BIKE_TRICK_FAMILY.FEEBLEGRIND));
				bikeTrickFamilyStickInstructionStringMappings[12] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Grind Button Right before landing on a rail to grind on front peg and rear wheel."
				, GetTrickFamilyString(BIKE_TRICK_FAMILY.SMITHGRIND));
				bikeTrickFamilyStickInstructionStringMappings[14] = string.Format("[#ff4400ff]{0} [#ff0000ff](Hard Only)\n[#ffffffff]Drag Grind Button Down and push stick up to lean backwards before landing on a rail to grind on rear peg only."
				, GetTrickFamilyString(BIKE_TRICK_FAMILY.ICEPICKGRIND));
				bikeTrickFamilyStickInstructionStringMappings[13] = string.Format("[#ff4400ff]{0} [#ff0000ff](Hard Only)\n[#ffffffff]Drag Grind Button Down and push stick down to lean forwards before landing on a rail to grind on front peg only."
				, GetTrickFamilyString(BIKE_TRICK_FAMILY.TOOTHPICKGRIND));
				bikeTrickFamilyStickInstructionStringMappings[15] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Trick Button Up Left"
				, GetTrickFamilyString(BIKE_TRICK_FAMILY.SUPERMANSEATGRAB));
				bikeTrickFamilyStickInstructionStringMappings[16] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Trick Button Up Right"
				, GetTrickFamilyString(BIKE_TRICK_FAMILY.THREESIXTY));
				bikeTrickFamilyStickInstructionStringMappings[17] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Trick Button Down Right"
				, GetTrickFamilyString(BIKE_TRICK_FAMILY.TAILWHIP));
				bikeTrickFamilyStickInstructionStringMappings[18] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Trick Button Down"
				, GetTrickFamilyString(BIKE_TRICK_FAMILY.TABLETOP));
				bikeTrickFamilyStickInstructionStringMappings[19] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Trick Button Left"
				, GetTrickFamilyString(BIKE_TRICK_FAMILY.CANCAN));
				bikeTrickFamilyStickInstructionStringMappings[20] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Trick Button Right"
				, GetTrickFamilyString(BIKE_TRICK_FAMILY.BARSPIN));
				bikeTrickFamilyStickInstructionStringMappings[21] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Trick Button Up"
				, GetTrickFamilyString(BIKE_TRICK_FAMILY.NOHANDER));
				bikeTrickFamilyStickInstructionStringMappings[22] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Trick Button Down Left"
				, GetTrickFamilyString(BIKE_TRICK_FAMILY.DECADE));
			}
			return bikeTrickFamilyStickInstructionStringMappings[(int)trick_family];
		}
		if (bikeTrickFamilyAccelerometerInstructionStringMappings == null)
		{
			bikeTrickFamilyAccelerometerInstructionStringMappings = new string[23];
			bikeTrickFamilyAccelerometerInstructionStringMappings[0] = "*None*";
			bikeTrickFamilyAccelerometerInstructionStringMappings[1] = string.Format("[#ff4400ff]{0} [#ff0000ff](Hard Only)\n[#ffffffff]Tilt device to lean backwards while airborne."
			, GetTrickFamilyString(BIKE_TRICK_FAMILY.BACKFLIP));
			bikeTrickFamilyAccelerometerInstructionStringMappings[2] = string.Format("[#ff4400ff]{0} [#ff0000ff](Hard Only)\n[#ffffffff]Tilt device to lean forwards while airborne."
			, GetTrickFamilyString(BIKE_TRICK_FAMILY.FRONTFLIP));
			bikeTrickFamilyAccelerometerInstructionStringMappings[3] = string.Format("[#ff4400ff]{0} [#ff0000ff](Hard Only)\n[#ffffffff]Hold Jump Button and Tilt device to lean backwards onto rear wheel."
			, GetTrickFamilyString(BIKE_TRICK_FAMILY.MANUAL));
			bikeTrickFamilyAccelerometerInstructionStringMappings[4] = string.Format("[#ff4400ff]{0} [#ff0000ff](Hard Only)\n[#ffffffff]Hold Jump Button and Tilt device to lean forwards onto front wheel."
			, GetTrickFamilyString(BIKE_TRICK_FAMILY.ENDO));
			bikeTrickFamilyAccelerometerInstructionStringMappings[5] = string.Format("[#ff4400ff]{0} [#ff0000ff](Hard Only)\n[#ffffffff]Do a Manual then jump to hop on your rear wheel."
			, GetTrickFamilyString(BIKE_TRICK_FAMILY.POGO));
			bikeTrickFamilyAccelerometerInstructionStringMappings[6] = string.Format("[#ff4400ff]{0} [#ff0000ff](Hard Only)\n[#ffffffff]Do an Endo then jump to hop on your front wheel."
			, GetTrickFamilyString(BIKE_TRICK_FAMILY.FRONTPOGO));
			bikeTrickFamilyAccelerometerInstructionStringMappings[7] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Do a jump that is very long or high."
			, GetTrickFamilyString(BIKE_TRICK_FAMILY.AMPLITUDE));
			bikeTrickFamilyAccelerometerInstructionStringMappings[8] = string.Format("[#ff4400ff]{0}\n[#ffffffff]While grinding jump from one rail to another rail."
			, GetTrickFamilyString(BIKE_TRICK_FAMILY.GRINDTRANSFER));
			bikeTrickFamilyAccelerometerInstructionStringMappings[9] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Grind Button Up before landing on a rail."
			, GetTrickFamilyString(BIKE_TRICK_FAMILY.RAILRIDE));
			bikeTrickFamilyAccelerometerInstructionStringMappings[10] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Grind Button Down before landing on a rail to grind on both pegs."
			, GetTrickFamilyString(BIKE_TRICK_FAMILY.FIFTYFIFTYGRIND));
			bikeTrickFamilyAccelerometerInstructionStringMappings[11] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Grind Button Left before landing on a rail to grind on rear peg and front wheel."
			, GetTrickFamilyString(BIKE_TRICK_FAMILY.FEEBLEGRIND));
			bikeTrickFamilyAccelerometerInstructionStringMappings[12] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Grind Button Right before landing on a rail to grind on front peg and rear wheel."
			, GetTrickFamilyString(BIKE_TRICK_FAMILY.SMITHGRIND));
			bikeTrickFamilyAccelerometerInstructionStringMappings[14] = string.Format("[#ff4400ff]{0} [#ff0000ff](Hard Only)\n[#ffffffff]Drag Grind Button Down and Tilt device to lean backwards before landing on a rail to grind on rear peg only."
			, GetTrickFamilyString(BIKE_TRICK_FAMILY.ICEPICKGRIND));
			bikeTrickFamilyAccelerometerInstructionStringMappings[13] = string.Format("[#ff4400ff]{0} [#ff0000ff](Hard Only)\n[#ffffffff]Drag Grind Button Down and Tilt device to lean forwards before landing on a rail to grind on front peg only."
			, GetTrickFamilyString(BIKE_TRICK_FAMILY.TOOTHPICKGRIND));
			bikeTrickFamilyAccelerometerInstructionStringMappings[15] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Trick Button Up Left"
			, GetTrickFamilyString(BIKE_TRICK_FAMILY.SUPERMANSEATGRAB));
			bikeTrickFamilyAccelerometerInstructionStringMappings[16] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Trick Button Up Right"
			, GetTrickFamilyString(BIKE_TRICK_FAMILY.THREESIXTY));
			bikeTrickFamilyAccelerometerInstructionStringMappings[17] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Trick Button Down Right"
			, GetTrickFamilyString(BIKE_TRICK_FAMILY.TAILWHIP));
			bikeTrickFamilyAccelerometerInstructionStringMappings[18] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Trick Button Down"
			, GetTrickFamilyString(BIKE_TRICK_FAMILY.TABLETOP));
			bikeTrickFamilyAccelerometerInstructionStringMappings[19] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Trick Button Left"
			, GetTrickFamilyString(BIKE_TRICK_FAMILY.CANCAN));
			bikeTrickFamilyAccelerometerInstructionStringMappings[20] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Trick Button Right"
			, GetTrickFamilyString(BIKE_TRICK_FAMILY.BARSPIN));
			bikeTrickFamilyAccelerometerInstructionStringMappings[21] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Trick Button Up"
			, GetTrickFamilyString(BIKE_TRICK_FAMILY.NOHANDER));
			bikeTrickFamilyAccelerometerInstructionStringMappings[22] = string.Format("[#ff4400ff]{0}\n[#ffffffff]Drag Trick Button Down Left"
			, GetTrickFamilyString(BIKE_TRICK_FAMILY.DECADE));
		}
		return bikeTrickFamilyAccelerometerInstructionStringMappings[(int)trick_family];
	}

	/// <summary>
	/// Public entry to the instruction text; it answers for the control type in effect at the call.
	/// </summary>
	public static string GetTrickNameAndInstructions(BIKE_TRICK_FAMILY family)
	{
		return GetTrickFamilyInstructionsString(family);
	}

	/// <summary>
	/// Returns one name per family, taken from a representative trick's long name. The manual
	/// family uses "Manual", the amplitude family "Big Air" and the fifty-fifty family "50-50
	/// Grind".
	/// </summary>
	private static string GetTrickFamilyString(BIKE_TRICK_FAMILY trick_family)
	{
		if (bikeTrickFamilyStringMappings == null)
		{
			// Family names copy from the long table, so that table is filled first through a
			// GetTrickString call whose result is discarded.
			if (bikeTrickLongStringMappings == null)
			{
				GetTrickString(BIKE_TRICK.NONE, BIKE_TRICK_STRING_STYLE.LONG);
			}
			bikeTrickFamilyStringMappings = new string[23];
			bikeTrickFamilyStringMappings[0] = bikeTrickLongStringMappings[0];
			bikeTrickFamilyStringMappings[1] = bikeTrickLongStringMappings[1];
			bikeTrickFamilyStringMappings[2] = bikeTrickLongStringMappings[2];
			bikeTrickFamilyStringMappings[3] = bikeTrickLongStringMappings[3];
			bikeTrickFamilyStringMappings[4] = bikeTrickLongStringMappings[5];
			bikeTrickFamilyStringMappings[5] = bikeTrickLongStringMappings[7];
			bikeTrickFamilyStringMappings[6] = bikeTrickLongStringMappings[8];
			bikeTrickFamilyStringMappings[7] = bikeTrickLongStringMappings[10];
			bikeTrickFamilyStringMappings[8] = bikeTrickLongStringMappings[12];
			bikeTrickFamilyStringMappings[9] = bikeTrickLongStringMappings[13];
			bikeTrickFamilyStringMappings[10] = bikeTrickLongStringMappings[19];
			bikeTrickFamilyStringMappings[11] = bikeTrickLongStringMappings[22];
			bikeTrickFamilyStringMappings[12] = bikeTrickLongStringMappings[25];
			// Slots 13 and 14 are set out of order here and in the other family tables; each slot
			// is still written exactly once.
			bikeTrickFamilyStringMappings[14] = bikeTrickLongStringMappings[28];
			bikeTrickFamilyStringMappings[13] = bikeTrickLongStringMappings[31];
			bikeTrickFamilyStringMappings[15] = bikeTrickLongStringMappings[34];
			bikeTrickFamilyStringMappings[16] = bikeTrickLongStringMappings[35];
			bikeTrickFamilyStringMappings[17] = bikeTrickLongStringMappings[36];
			bikeTrickFamilyStringMappings[18] = bikeTrickLongStringMappings[37];
			bikeTrickFamilyStringMappings[19] = bikeTrickLongStringMappings[38];
			bikeTrickFamilyStringMappings[20] = bikeTrickLongStringMappings[39];
			bikeTrickFamilyStringMappings[21] = bikeTrickLongStringMappings[40];
			bikeTrickFamilyStringMappings[22] = bikeTrickLongStringMappings[41];
		}
		return bikeTrickFamilyStringMappings[(int)trick_family];
	}

	/// <summary>
	/// True for families that contain more than one BIKE_TRICK, such as the manual family with
	/// Manual and Fakie Manual. In the editor, Awake checks this against the trick-to-family table.
	/// </summary>
	public static bool GetTrickFamilyHasVarient(BIKE_TRICK_FAMILY trick_family)
	{
		if (bikeTrickFamilyHasVarientMappings == null)
		{
			bikeTrickFamilyHasVarientMappings = new bool[23];
			bikeTrickFamilyHasVarientMappings[0] = false;
			bikeTrickFamilyHasVarientMappings[1] = false;
			bikeTrickFamilyHasVarientMappings[2] = false;
			bikeTrickFamilyHasVarientMappings[3] = true;
			bikeTrickFamilyHasVarientMappings[4] = true;
			bikeTrickFamilyHasVarientMappings[5] = false;
			bikeTrickFamilyHasVarientMappings[6] = false;
			bikeTrickFamilyHasVarientMappings[7] = true;
			bikeTrickFamilyHasVarientMappings[8] = false;
			bikeTrickFamilyHasVarientMappings[9] = true;
			bikeTrickFamilyHasVarientMappings[10] = true;
			bikeTrickFamilyHasVarientMappings[11] = true;
			bikeTrickFamilyHasVarientMappings[12] = true;
			bikeTrickFamilyHasVarientMappings[14] = true;
			bikeTrickFamilyHasVarientMappings[13] = true;
			bikeTrickFamilyHasVarientMappings[15] = false;
			bikeTrickFamilyHasVarientMappings[16] = false;
			bikeTrickFamilyHasVarientMappings[17] = false;
			bikeTrickFamilyHasVarientMappings[18] = false;
			bikeTrickFamilyHasVarientMappings[19] = false;
			bikeTrickFamilyHasVarientMappings[20] = false;
			bikeTrickFamilyHasVarientMappings[21] = false;
			bikeTrickFamilyHasVarientMappings[22] = false;
		}
		return bikeTrickFamilyHasVarientMappings[(int)trick_family];
	}

	/// <summary>
	/// Classes each family as an air, ground, amplitude or grind trick; NONE maps to NONE.
	/// </summary>
	public static BIKE_TRICK_TYPE GetTrickFamilyType(BIKE_TRICK_FAMILY trick_family)
	{
		if (bikeTrickFamilyTypeMappings == null)
		{
			bikeTrickFamilyTypeMappings = new BIKE_TRICK_TYPE[23];
			bikeTrickFamilyTypeMappings[0] = BIKE_TRICK_TYPE.NONE;
			bikeTrickFamilyTypeMappings[1] = BIKE_TRICK_TYPE.AIRTRICK;
			bikeTrickFamilyTypeMappings[2] = BIKE_TRICK_TYPE.AIRTRICK;
			bikeTrickFamilyTypeMappings[3] = BIKE_TRICK_TYPE.GROUNDTRICK;
			bikeTrickFamilyTypeMappings[4] = BIKE_TRICK_TYPE.GROUNDTRICK;
			bikeTrickFamilyTypeMappings[5] = BIKE_TRICK_TYPE.GROUNDTRICK;
			bikeTrickFamilyTypeMappings[6] = BIKE_TRICK_TYPE.GROUNDTRICK;
			bikeTrickFamilyTypeMappings[7] = BIKE_TRICK_TYPE.AMPLITUDE;
			bikeTrickFamilyTypeMappings[8] = BIKE_TRICK_TYPE.GRINDTRICK;
			bikeTrickFamilyTypeMappings[9] = BIKE_TRICK_TYPE.GRINDTRICK;
			bikeTrickFamilyTypeMappings[10] = BIKE_TRICK_TYPE.GRINDTRICK;
			bikeTrickFamilyTypeMappings[11] = BIKE_TRICK_TYPE.GRINDTRICK;
			bikeTrickFamilyTypeMappings[12] = BIKE_TRICK_TYPE.GRINDTRICK;
			bikeTrickFamilyTypeMappings[14] = BIKE_TRICK_TYPE.GRINDTRICK;
			bikeTrickFamilyTypeMappings[13] = BIKE_TRICK_TYPE.GRINDTRICK;
			bikeTrickFamilyTypeMappings[15] = BIKE_TRICK_TYPE.AIRTRICK;
			bikeTrickFamilyTypeMappings[16] = BIKE_TRICK_TYPE.AIRTRICK;
			bikeTrickFamilyTypeMappings[17] = BIKE_TRICK_TYPE.AIRTRICK;
			bikeTrickFamilyTypeMappings[18] = BIKE_TRICK_TYPE.AIRTRICK;
			bikeTrickFamilyTypeMappings[19] = BIKE_TRICK_TYPE.AIRTRICK;
			bikeTrickFamilyTypeMappings[20] = BIKE_TRICK_TYPE.AIRTRICK;
			bikeTrickFamilyTypeMappings[21] = BIKE_TRICK_TYPE.AIRTRICK;
			bikeTrickFamilyTypeMappings[22] = BIKE_TRICK_TYPE.AIRTRICK;
		}
		return bikeTrickFamilyTypeMappings[(int)trick_family];
	}

	/// <summary>
	/// Maps each trick to its family, with several tricks sharing one. Fakie and stalled grinds
	/// join their base grind, and the rail manuals and rail endos join the rail ride family.
	/// </summary>
	public static BIKE_TRICK_FAMILY GetBikeTrickFamily(BIKE_TRICK trick)
	{
		if (bikeTrickFamilyMappings == null)
		{
			bikeTrickFamilyMappings = new BIKE_TRICK_FAMILY[42];
			bikeTrickFamilyMappings[0] = BIKE_TRICK_FAMILY.NONE;
			bikeTrickFamilyMappings[1] = BIKE_TRICK_FAMILY.BACKFLIP;
			bikeTrickFamilyMappings[2] = BIKE_TRICK_FAMILY.FRONTFLIP;
			bikeTrickFamilyMappings[3] = BIKE_TRICK_FAMILY.MANUAL;
			bikeTrickFamilyMappings[4] = BIKE_TRICK_FAMILY.MANUAL;
			bikeTrickFamilyMappings[5] = BIKE_TRICK_FAMILY.ENDO;
			bikeTrickFamilyMappings[6] = BIKE_TRICK_FAMILY.ENDO;
			bikeTrickFamilyMappings[7] = BIKE_TRICK_FAMILY.POGO;
			bikeTrickFamilyMappings[8] = BIKE_TRICK_FAMILY.FRONTPOGO;
			bikeTrickFamilyMappings[9] = BIKE_TRICK_FAMILY.AMPLITUDE;
			bikeTrickFamilyMappings[10] = BIKE_TRICK_FAMILY.AMPLITUDE;
			bikeTrickFamilyMappings[11] = BIKE_TRICK_FAMILY.AMPLITUDE;
			bikeTrickFamilyMappings[12] = BIKE_TRICK_FAMILY.GRINDTRANSFER;
			bikeTrickFamilyMappings[13] = BIKE_TRICK_FAMILY.RAILRIDE;
			bikeTrickFamilyMappings[14] = BIKE_TRICK_FAMILY.RAILRIDE;
			bikeTrickFamilyMappings[15] = BIKE_TRICK_FAMILY.RAILRIDE;
			bikeTrickFamilyMappings[16] = BIKE_TRICK_FAMILY.RAILRIDE;
			bikeTrickFamilyMappings[17] = BIKE_TRICK_FAMILY.RAILRIDE;
			bikeTrickFamilyMappings[18] = BIKE_TRICK_FAMILY.RAILRIDE;
			bikeTrickFamilyMappings[19] = BIKE_TRICK_FAMILY.FIFTYFIFTYGRIND;
			bikeTrickFamilyMappings[20] = BIKE_TRICK_FAMILY.FIFTYFIFTYGRIND;
			bikeTrickFamilyMappings[21] = BIKE_TRICK_FAMILY.FIFTYFIFTYGRIND;
			bikeTrickFamilyMappings[22] = BIKE_TRICK_FAMILY.FEEBLEGRIND;
			bikeTrickFamilyMappings[23] = BIKE_TRICK_FAMILY.FEEBLEGRIND;
			bikeTrickFamilyMappings[24] = BIKE_TRICK_FAMILY.FEEBLEGRIND;
			bikeTrickFamilyMappings[25] = BIKE_TRICK_FAMILY.SMITHGRIND;
			bikeTrickFamilyMappings[26] = BIKE_TRICK_FAMILY.SMITHGRIND;
			bikeTrickFamilyMappings[27] = BIKE_TRICK_FAMILY.SMITHGRIND;
			bikeTrickFamilyMappings[28] = BIKE_TRICK_FAMILY.ICEPICKGRIND;
			bikeTrickFamilyMappings[29] = BIKE_TRICK_FAMILY.ICEPICKGRIND;
			bikeTrickFamilyMappings[30] = BIKE_TRICK_FAMILY.ICEPICKGRIND;
			bikeTrickFamilyMappings[31] = BIKE_TRICK_FAMILY.TOOTHPICKGRIND;
			bikeTrickFamilyMappings[32] = BIKE_TRICK_FAMILY.TOOTHPICKGRIND;
			bikeTrickFamilyMappings[33] = BIKE_TRICK_FAMILY.TOOTHPICKGRIND;
			bikeTrickFamilyMappings[34] = BIKE_TRICK_FAMILY.SUPERMANSEATGRAB;
			bikeTrickFamilyMappings[35] = BIKE_TRICK_FAMILY.THREESIXTY;
			bikeTrickFamilyMappings[36] = BIKE_TRICK_FAMILY.TAILWHIP;
			bikeTrickFamilyMappings[37] = BIKE_TRICK_FAMILY.TABLETOP;
			bikeTrickFamilyMappings[38] = BIKE_TRICK_FAMILY.CANCAN;
			bikeTrickFamilyMappings[39] = BIKE_TRICK_FAMILY.BARSPIN;
			bikeTrickFamilyMappings[40] = BIKE_TRICK_FAMILY.NOHANDER;
			bikeTrickFamilyMappings[41] = BIKE_TRICK_FAMILY.DECADE;
		}
		return bikeTrickFamilyMappings[(int)trick];
	}

	/// <summary>
	/// Drops the component references and every static table. Since each table is built on demand
	/// when null, a later lookup rebuilds it.
	/// </summary>
	private void OnDestroy()
	{
		cameraMan = null;
		bicycle = null;
		soundFXManager = null;
		bikeTrickFamilyMappings = null;
		bikeTrickLongStringMappings = null;
		bikeTrickShortStringMappings = null;
		bikeTrickFamilyStringMappings = null;
		bikeTrickFamilyFormatMappings = null;
		bikeTrickFamilyAccelerometerInstructionStringMappings = null;
		bikeTrickFamilyStickInstructionStringMappings = null;
		bikeTrickFamilyHasVarientMappings = null;
		bikeTrickFamilyTypeMappings = null;
		comboShortStrings = null;
		comboMediumStrings = null;
		comboBikeTrickTally = null;
		comboBikeTrickFamilyTally = null;
		mainBikeTrickFamilyTally = null;
		dynamicComboTrickValueFactors = null;
		dynamicMainTrickValueFactors = null;
	}

	/// <summary>
	/// Allocates the per-instance history, tally and factor arrays that _Start and the scoring
	/// methods assume exist. It then builds the static tables by looking up NONE in each; only the
	/// instruction table for the current control type is built.
	/// </summary>
	public void Awake()
	{
		comboShortStrings = new string[3];
		comboShortStrings[0] = emptyString;
		comboShortStrings[1] = emptyString;
		comboShortStrings[2] = emptyString;
		comboMediumStrings = new string[3];
		comboMediumStrings[0] = emptyString;
		comboMediumStrings[1] = emptyString;
		comboMediumStrings[2] = emptyString;
		comboPendingTrickLongString = emptyString;
		comboPendingTrickMediumString = emptyString;
		comboPendingTrickShortString = emptyString;
		dynamicMainTrickValueFactors = new float[42];
		dynamicComboTrickValueFactors = new float[42];
		comboBikeTrickTally = new int[42];
		comboBikeTrickFamilyTally = new int[23];
		mainBikeTrickFamilyTally = new int[23];
		GetTrickString(BIKE_TRICK.NONE, BIKE_TRICK_STRING_STYLE.SHORT);
		GetBikeTrickFamily(BIKE_TRICK.NONE);
		GetTrickFamilyString(BIKE_TRICK_FAMILY.NONE);
		GetTrickFamilyInstructionsString(BIKE_TRICK_FAMILY.NONE);
		GetTrickFamilyStringFormat(BIKE_TRICK_FAMILY.NONE, 0f, BIKE_TRICK_STRING_STYLE.SHORT);
		GetTrickFamilyHasVarient(BIKE_TRICK_FAMILY.NONE);
		GetTrickFamilyType(BIKE_TRICK_FAMILY.NONE);
		// In the editor only, checks the tables for empty entries and for variant flags that
		// disagree with how many tricks map to each family. It logs one error per problem.
		if (Application.isEditor)
		{
			for (int i = 1; i < 42; i++)
			{
				if (bikeTrickShortStringMappings[i] == null || bikeTrickShortStringMappings[i] == emptyString)
				{
					Debug.LogError("ERROR: Missing BIKE_TRICK<->string mapping for " + (BIKE_TRICK)i);
				}
				if (bikeTrickLongStringMappings[i] == null || bikeTrickLongStringMappings[i] == emptyString)
				{
					Debug.LogError("ERROR: Missing BIKE_TRICK<->string mapping for " + (BIKE_TRICK)i);
				}
				if ((int)bikeTrickFamilyMappings[i] == 0)
				{
					Debug.LogError("ERROR: Missing BIKE_TRICK<->BIKE_TRICK_FAMILY mapping for " + (BIKE_TRICK)i);
				}
				// Counts the tricks sharing trick i's family. A family without variants must have
				// exactly one trick; a family with variants must have at least two.
				int tricksInFamily = 0;
				for (int j = 1; j < 42; j++)
				{
					if (bikeTrickFamilyMappings[j] == bikeTrickFamilyMappings[i])
					{
						tricksInFamily++;
					}
				}
				if ((!GetTrickFamilyHasVarient(bikeTrickFamilyMappings[i]) && tricksInFamily != 1) || (GetTrickFamilyHasVarient(bikeTrickFamilyMappings[i]) && tricksInFamily <= 1))
				{
					Debug.LogError("ERROR: GetTrickFamilyHasVarient value is incorrect for " + bikeTrickFamilyMappings[i]);
				}
			}
			for (int k = 1; k < 23; k++)
			{
				if (bikeTrickFamilyStringMappings[k] == null || bikeTrickFamilyStringMappings[k] == emptyString)
				{
					Debug.LogError("ERROR: Missing BIKE_TRICK_FAMILY<->string mapping for " + (BIKE_TRICK_FAMILY)k);
				}
				// Only the instruction table for the current control type was built above, so only
				// that one is checked.
				if (GlobalGameOptions.GetPlayerControlsType() == PLAYER_CONTROLS_TYPE.STICK)
				{
					if (bikeTrickFamilyStickInstructionStringMappings[k] == null || bikeTrickFamilyStickInstructionStringMappings[k] == emptyString)
					{
						Debug.LogError("ERROR: Missing BIKE_TRICK_FAMILY<->instruction string mapping for " + (BIKE_TRICK_FAMILY)k);
					}
				}
				else if (bikeTrickFamilyAccelerometerInstructionStringMappings[k] == null || bikeTrickFamilyAccelerometerInstructionStringMappings[k] == emptyString)
				{
					Debug.LogError("ERROR: Missing BIKE_TRICK_FAMILY<->instruction string mapping for " + (BIKE_TRICK_FAMILY)k);
				}
				if (bikeTrickFamilyFormatMappings[k] == null || bikeTrickFamilyFormatMappings[k] == emptyString)
				{
					Debug.LogError("ERROR: Missing BIKE_TRICK_FAMILY<->format string mapping for " + (BIKE_TRICK_FAMILY)k);
				}
				if ((int)bikeTrickFamilyTypeMappings[k] == 0)
				{
					Debug.LogError("ERROR: Missing BIKE_TRICK_FAMILY<->type mapping for " + (BIKE_TRICK_FAMILY)k);
				}
			}
		}
	}

	/// <summary>
	/// Commits a banked combo once more than comboBankingTimeout seconds have passed since
	/// AwardCombo started banking it.
	/// </summary>
	private void Update()
	{
		if (isBankingCombo && Time.timeSinceLevelLoad - bankingStartTime > comboBankingTimeout)
		{
			CommitAwardCombo();
		}
	}

	public void Start()
	{
		_Start();
	}

	/// <summary>
	/// Restarts scoring only when the game object is active; otherwise nothing is reset.
	/// </summary>
	public void Restart()
	{
		if (base.gameObject.active)
		{
			_Start();
		}
	}

	/// <summary>
	/// Clears all run and combo state: scores, history, averages, both factor arrays (back to 1.22)
	/// and all tallies. It also rereads from GameMasterX whether combo scores are shown.
	/// </summary>
	private void _Start()
	{
		isBankingCombo = false;
		bankingStartTime = 0f;
		isSloppy = false;
		totalScore = 0;
		comboTotalScore = 0;
		comboPendingTrickScore = 0;
		comboPendingTrickParam = 0f;
		comboOvertakingTrickParam = 0f;
		comboPendingTrickLongString = emptyString;
		comboPendingTrickMediumString = emptyString;
		comboPendingTrickShortString = emptyString;
		comboShortStrings[0] = emptyString;
		comboShortStrings[1] = emptyString;
		comboShortStrings[2] = emptyString;
		comboMediumStrings[0] = emptyString;
		comboMediumStrings[1] = emptyString;
		comboMediumStrings[2] = emptyString;
		comboLength = 0;
		totalNumCombos = 0f;
		sumOfComboVarieties = 0f;
		shouldShowComboScore = GameMasterX.Instance().ShouldShowComboScore();
		ResetCombo();
		ResetTrickValueFactors();
		ResetBikeTrickTally();
	}

	/// <summary>
	/// Lists up to howMany trick families by run tally, highest first. Families with equal counts
	/// come out in random order.
	/// </summary>
	public string GetMostPopular(int howMany, bool wantUsageCount = true)
	{
		return GetPopular(true, howMany, wantUsageCount);
	}

	public string GetLeastPopular(int howMany, bool wantUsageCount = true)
	{
		return GetPopular(false, howMany, wantUsageCount);
	}

	/// <summary>
	/// Decides whether a family can be done under the current options. It must be unlocked, and the
	/// balance-based tricks need auto balance off. The transfer and single-peg grinds also need the
	/// fifty-fifty grind unlocked.
	/// </summary>
	private bool IsTrickPossible(BIKE_TRICK_FAMILY trickFamily)
	{
		if (!GlobalGameOptions.IsTrickUnlocked(trickFamily))
		{
			return false;
		}
		switch (trickFamily)
		{
			case BIKE_TRICK_FAMILY.NONE:
				return false;
			case BIKE_TRICK_FAMILY.BACKFLIP:
			case BIKE_TRICK_FAMILY.FRONTFLIP:
			case BIKE_TRICK_FAMILY.MANUAL:
			case BIKE_TRICK_FAMILY.ENDO:
			case BIKE_TRICK_FAMILY.POGO:
			case BIKE_TRICK_FAMILY.FRONTPOGO:
				return !GameMasterX.Instance().GetUseAutoBalance();
			case BIKE_TRICK_FAMILY.GRINDTRANSFER:
				return GlobalGameOptions.IsTrickUnlocked(BIKE_TRICK_FAMILY.FIFTYFIFTYGRIND);
			case BIKE_TRICK_FAMILY.TOOTHPICKGRIND:
			case BIKE_TRICK_FAMILY.ICEPICKGRIND:
				return !GameMasterX.Instance().GetUseAutoBalance() && GlobalGameOptions.IsTrickUnlocked(BIKE_TRICK_FAMILY.FIFTYFIFTYGRIND);
			default:
				return true;
		}
	}

	/// <summary>
	/// Builds a comma list of family names, optionally each with its count, such as "Manual (5),
	/// Barspin (5)". Families are grouped by equal count in sorted order and each group is
	/// shuffled. Names are then taken group by group until howMany are listed or the groups run
	/// out. With no qualifying family the result is empty.
	/// </summary>
	private string GetPopular(bool mostPopular, int howMany, bool wantUsageCount)
	{
		// familyCounts is a working copy in which each family is set to -1 once placed, so each
		// family is matched to only one sorted count.
		int[] familyCounts = new int[23];
		ArrayList sortedCounts = new ArrayList();
		for (int i = 1; i < 23; i++)
		{
			familyCounts[i] = mainBikeTrickFamilyTally[i];
			sortedCounts.Add(mainBikeTrickFamilyTally[i]);
		}
		// The sort is ascending and is reversed for most popular, so the first groups hold the
		// rarest or the most common families.
		sortedCounts.Sort();
		if (mostPopular)
		{
			sortedCounts.Reverse();
		}
		ArrayList countGroups = new ArrayList();
		int currentGroupCount = -1;
		for (int j = 0; j < sortedCounts.Count; j++)
		{
			for (int k = 1; k < 23; k++)
			{
				// Finds the first unplaced family with this count. Tallies of 5, 5 and 2 give
				// sorted 5, 5, 2 for most popular, and the two entries of 5 match two different
				// families.
				if ((int)sortedCounts[j] == familyCounts[k])
				{
					// Families that cannot be done are placed but not listed. For most popular, a
					// zero count is not listed either, so unused tricks never appear as popular.
					if (IsTrickPossible((BIKE_TRICK_FAMILY)k) && (!mostPopular || familyCounts[k] > 0))
					{
						// Equal counts are adjacent after sorting, so a new group starts only when
						// the count changes; a skipped family does not split a group.
						if (currentGroupCount != familyCounts[k])
						{
							countGroups.Add(new ArrayList());
							currentGroupCount = familyCounts[k];
						}
						(countGroups[countGroups.Count - 1] as ArrayList).Add(k);
					}
					familyCounts[k] = -1;
					break;
				}
			}
		}
		string result = emptyString;
		int listedCount = 0;
		int groupIndex = 0;
		while (groupIndex < countGroups.Count && listedCount < howMany)
		{
			// Swaps each position with a random one in the group, varying which tied families are
			// shown.
			for (int l = (countGroups[groupIndex] as ArrayList).Count - 1; l >= 0; l--)
			{
				int index = UnityEngine.Random.Range(0, (countGroups[groupIndex] as ArrayList).Count);
				int value = (int)(countGroups[groupIndex] as ArrayList)[l];
				(countGroups[groupIndex] as ArrayList)[l] = (countGroups[groupIndex] as ArrayList)[index];
				(countGroups[groupIndex] as ArrayList)[index] = value;
			}
			// listedCount counts across groups, so howMany limits the total number listed, not the number
			// per group.
			for (int m = (countGroups[groupIndex] as ArrayList).Count - 1; m >= 0 && listedCount < howMany; listedCount++, m--)
			{
				int family = (int)(countGroups[groupIndex] as ArrayList)[m];
				// The first name has no leading comma; later names are appended after ", ".
				if (listedCount == 0)
				{
					if (wantUsageCount)
					{
						result = string.Format("{0} ({1})", GetTrickFamilyString((BIKE_TRICK_FAMILY)family), mainBikeTrickFamilyTally[family]);
					}
					else
					{
						result = string.Format("{0}", GetTrickFamilyString((BIKE_TRICK_FAMILY)family));
					}
				}
				else if (wantUsageCount)
				{
					result += string.Format(", {0} ({1})", GetTrickFamilyString((BIKE_TRICK_FAMILY)family), mainBikeTrickFamilyTally[family]);
				}
				else
				{
					result += string.Format(", {0}", GetTrickFamilyString((BIKE_TRICK_FAMILY)family));
				}
			}
			groupIndex++;
		}
		return result;
	}

	/// <summary>
	/// Sums the run family tallies, which grow only when combos are awarded, so tricks in cancelled
	/// or still-open combos are not counted.
	/// </summary>
	public int GetNumberOfTricks()
	{
		int trickCount = 0;
		for (int i = 1; i < 23; i++)
		{
			trickCount += mainBikeTrickFamilyTally[i];
		}
		return trickCount;
	}

	public int GetTallyForBikeTrickFamily(BIKE_TRICK_FAMILY trickFamily)
	{
		return mainBikeTrickFamilyTally[(int)trickFamily];
	}

	/// <summary>
	/// Awarded tricks per awarded combo: 12 tricks over 4 combos gives 3. It returns 0 before any
	/// combo is awarded.
	/// </summary>
	public float GetAverageComboLength()
	{
		if (totalNumCombos > 0f)
		{
			return GetNumberOfTricks() / totalNumCombos;
		}
		return 0f;
	}

	/// <summary>
	/// Average number of distinct BIKE_TRICK values per awarded combo; fakie and plain versions
	/// count separately here.
	/// </summary>
	public float GetAverageComboVariety()
	{
		if (totalNumCombos > 0f)
		{
			return sumOfComboVarieties / totalNumCombos;
		}
		return 0f;
	}

	/// <summary>
	/// Number of families used at least once in awarded combos.
	/// </summary>
	public int GetVarietyUsed()
	{
		int familyCount = 0;
		for (int i = 1; i < 23; i++)
		{
			if (mainBikeTrickFamilyTally[i] > 0)
			{
				familyCount++;
			}
		}
		return familyCount;
	}

	/// <summary>
	/// Number of families IsTrickPossible allows, the counterpart to GetVarietyUsed.
	/// </summary>
	public int GetVarietyPossible()
	{
		int familyCount = 0;
		for (int i = 1; i < 23; i++)
		{
			if (IsTrickPossible((BIKE_TRICK_FAMILY)i))
			{
				familyCount++;
			}
		}
		return familyCount;
	}

	public int GetTotalScore()
	{
		return totalScore;
	}

	/// <summary>
	/// Counts committed tricks plus one for a pending trick, which exists whenever the medium
	/// pending string is non-empty.
	/// </summary>
	public int GetComboLength()
	{
		if (comboPendingTrickMediumString.Length > 0)
		{
			return comboLength + 1;
		}
		return comboLength;
	}

	/// <summary>
	/// Unmultiplied combo points, with the pending trick included.
	/// </summary>
	private int GetComboScore()
	{
		return comboTotalScore + comboPendingTrickScore;
	}

	/// <summary>
	/// Combo points multiplied by combo length: 300 points over 3 tricks gives 900.
	/// </summary>
	public int GetFinalComboScore()
	{
		return GetComboScore() * GetComboLength();
	}

	public int GetNonPendingComboScore()
	{
		return comboTotalScore;
	}

	public string GetPendingTrickString()
	{
		return comboPendingTrickLongString;
	}

	/// <summary>
	/// Live score text: "1,234 x3" for longer combos, or "1,000 + 234 x3" when detailed. A single
	/// trick shows the bare score, and a combo with no tricks gives an empty string.
	/// </summary>
	public string GetCurrentComboScorePendingString()
	{
		if (GetComboLength() > 1)
		{
			if (!showDetailedComboScore)
			{
				return string.Format("{0:N0} x{1}", GetComboScore(), GetComboLength());
			}
			return string.Format("{0:N0} + {1:N0} x{2}", comboTotalScore, comboPendingTrickScore, GetComboLength());
		}
		if (GetComboLength() == 1)
		{
			return string.Format("{0:N0}", GetComboScore());
		}
		return emptyString;
	}

	/// <summary>
	/// Gives "N Tricks" for combos longer than one trick; otherwise empty.
	/// </summary>
	public string GetCurrentComboLengthPendingString()
	{
		if (GetComboLength() > 1)
		{
			return string.Format("{0:N0} Tricks", GetComboLength());
		}
		return emptyString;
	}

	/// <summary>
	/// Builds the whole combo line used in the won and lost announcements, with the pending trick
	/// last. Short style shows up to three committed names before older ones become "...". Medium
	/// style shows fewer, so a medium combo of A, B and pending P reads "... + B + P".
	/// </summary>
	private string GetComboString(bool shortStrings = false)
	{
		string[] strings = (shortStrings ? comboShortStrings : comboMediumStrings);
		string pendingString = (shortStrings ? comboPendingTrickShortString : comboPendingTrickMediumString);
		if (shortStrings)
		{
			if (pendingString.Length > 0)
			{
				switch (comboLength)
				{
					default:
						// With four or more committed tricks the arrays hold only the latest
						// three, so slots 1 and 2 are the two most recent.
						return string.Format(str_dot_p_0_p_1_p_2, strings[comboStringsArraySize - 2], strings[comboStringsArraySize - 1], pendingString);
					case 1:
						return string.Format(str_0_p_1, strings[0], pendingString);
					case 2:
						return string.Format(str_0_p_1_p_2, strings[0], strings[1], pendingString);
					case 0:
						return pendingString;
				}
			}
			// With no pending trick, up to three committed names are listed in full; four or more
			// give "... + " followed by the last three.
			switch (comboLength)
			{
				case 1:
					return strings[0];
				case 2:
					return string.Format(str_0_p_1, strings[0], strings[1]);
				case 3:
					return string.Format(str_0_p_1_p_2, strings[0], strings[1], strings[2]);
				default:
					return string.Format(str_dot_p_0_p_1_p_2, strings[comboStringsArraySize - 3], strings[comboStringsArraySize - 2], strings[comboStringsArraySize - 1]);
				case 0:
					return emptyString;
			}
		}
		if (pendingString.Length > 0)
		{
			switch (comboLength)
			{
				default:
					return string.Format(str_dot_p_0_p_1, strings[comboStringsArraySize - 1], pendingString);
				case 1:
					return string.Format(str_0_p_1, strings[0], pendingString);
				case 2:
					// Medium style with two committed tricks and a pending one already drops the
					// first name.
					return string.Format(str_dot_p_0_p_1, strings[1], pendingString);
				case 0:
					return pendingString;
			}
		}
		// Medium style without a pending trick shows two names in full, and otherwise the last two
		// after "...".
		switch (comboLength)
		{
			case 1:
				return strings[0];
			case 2:
				return string.Format(str_0_p_1, strings[0], strings[1]);
			default:
				return string.Format(str_dot_p_0_p_1, strings[comboStringsArraySize - 2], strings[comboStringsArraySize - 1]);
			case 0:
				return emptyString;
		}
	}

	/// <summary>
	/// Returns the committed part of the combo for the live display. With a pending trick each form
	/// ends in "+" so the pending name can follow, such as "A + B +". The pending test uses the
	/// medium string whichever style is asked for.
	/// </summary>
	public string GetNonPendingComboString(bool shortStrings = false)
	{
		string[] strings = (shortStrings ? comboShortStrings : comboMediumStrings);
		if (comboPendingTrickMediumString.Length > 0)
		{
			switch (comboLength)
			{
				case 1:
					return string.Format(str_0_p, strings[0]);
				case 2:
					return string.Format(str_0_p_1_p, strings[0], strings[1]);
				case 3:
					return string.Format(str_0_p_1_p_2_p, strings[0], strings[1], strings[2]);
				default:
					return string.Format(str_dot_p_0_p_1_p_2_p, strings[comboStringsArraySize - 3], strings[comboStringsArraySize - 2], strings[comboStringsArraySize - 1]);
				case 0:
					return emptyString;
			}
		}
		switch (comboLength)
		{
			case 1:
				return strings[0];
			case 2:
				return string.Format(str_0_p_1, strings[0], strings[1]);
			case 3:
				return string.Format(str_0_p_1_p_2, strings[0], strings[1], strings[2]);
			default:
				return string.Format(str_dot_p_0_p_1_p_2, strings[comboStringsArraySize - 3], strings[comboStringsArraySize - 2], strings[comboStringsArraySize - 1]);
			case 0:
				return emptyString;
		}
	}

	/// <summary>
	/// Appends a committed trick's names to the three-slot history and bumps comboLength. After the
	/// third name, older entries shift out, so adding D to A, B, C leaves B, C, D.
	/// </summary>
	private void AddToComboString(string trickShortStr, string trickMediumStr)
	{
		switch (comboLength)
		{
			case 0:
				comboShortStrings[0] = trickShortStr;
				comboMediumStrings[0] = trickMediumStr;
				break;
			case 1:
				comboShortStrings[1] = trickShortStr;
				comboMediumStrings[1] = trickMediumStr;
				break;
			case 2:
				comboShortStrings[2] = trickShortStr;
				comboMediumStrings[2] = trickMediumStr;
				break;
			default:
				comboShortStrings[0] = comboShortStrings[1];
				comboShortStrings[1] = comboShortStrings[2];
				comboShortStrings[2] = trickShortStr;
				comboMediumStrings[0] = comboMediumStrings[1];
				comboMediumStrings[1] = comboMediumStrings[2];
				comboMediumStrings[2] = trickMediumStr;
				break;
		}
		comboLength++;
	}

	/// <summary>
	/// Counted trick: adds 1 to the amount, incrementing the pending trick if it is the same trick.
	/// </summary>
	public void AddTrickToCombo(BIKE_TRICK trick)
	{
		AddTrickToCombo(trick, 1f, true, false);
	}

	/// <summary>
	/// Distance trick: never increments, so each call becomes a new pending trick even if it
	/// repeats the last one.
	/// </summary>
	public void AddDistanceTrickToCombo(BIKE_TRICK trick, float measurement)
	{
		AddTrickToCombo(trick, measurement, false, true);
	}

	public void AddIncrementalTrickToCombo(BIKE_TRICK trick)
	{
		AddTrickToCombo(trick, 1f, true, false);
	}

	/// <summary>
	/// Timed trick: adds the frame time to the running amount, so a manual held over many frames
	/// builds one pending trick.
	/// </summary>
	public void AddTimedTrickToCombo(BIKE_TRICK trick, float deltatime)
	{
		AddTrickToCombo(trick, deltatime, true, true);
	}

	/// <summary>
	/// Central trick handler. Incrementing reports add to the pending trick when it is the same
	/// trick, or gather amount until the new trick may replace it; other reports replace it at
	/// once. Replacing moves the old pending name into the history and its points into
	/// comboTotalScore, then lowers the new trick's value factor and tallies it.
	/// </summary>
	private void AddTrickToCombo(BIKE_TRICK trick, float param, bool paramIsIncrementing, bool paramIsFloat)
	{
		// Tricks reported while the game is not on are ignored entirely.
		if (!GameMasterX.Instance().IsGameOn())
		{
			return;
		}
		// A trick arriving during the banking delay awards the banked combo first, so the new
		// trick starts a fresh combo.
		if (isBankingCombo)
		{
			CommitAwardCombo();
		}
		if (paramIsIncrementing)
		{
			// Zero, negative and NaN amounts are dropped, since the comparison with 0 fails for
			// each of them.
			if (!(param > 0f))
			{
				return;
			}
			// The same trick keeps growing: the amount is summed and the score recomputed from the
			// running score, without touching value factors or tallies.
			if (latestTrick == trick)
			{
				comboPendingTrickParam += param;
				comboPendingTrickScore = GetTrickValue(trick, comboPendingTrickParam, comboPendingTrickScore, param);
				comboPendingTrickLongString = GetTrickString(trick, comboPendingTrickParam, BIKE_TRICK_STRING_STYLE.LONG);
				comboPendingTrickMediumString = GetTrickString(trick, comboPendingTrickParam, BIKE_TRICK_STRING_STYLE.MEDIUM);
				comboPendingTrickShortString = GetTrickString(trick, comboPendingTrickParam, BIKE_TRICK_STRING_STYLE.SHORT);
			}
			else
			{
				// A different trick starts its own accumulation, which restarts from 0 whenever
				// the overtaking trick changes. Reports of the pending trick leave this amount in
				// place.
				if (latestOvertakingTrick != trick)
				{
					latestOvertakingTrick = trick;
					comboOvertakingTrickParam = 0f;
				}
				comboOvertakingTrickParam += param;
				// Below the threshold, the report only feeds comboOvertakingTrickParam. For
				// example, a manual reported at 0.1 s per call needs 2 calls (0.2 s) before it
				// replaces a grind.
				if (!TrickParamMeetsMinimumRequiredToOvertake(latestTrick, trick, comboOvertakingTrickParam))
				{
					return;
				}
				latestTrick = trick;
				AdjustComboTrickValueFactors(latestTrick);
				AdjustComboBikeTrickTally(latestTrick);
				soundFXManager.PlayTrickPerformedFX();
				// The first trick of a combo has no pending name to move, so the history stays
				// empty until a second trick replaces it.
				if (comboPendingTrickShortString != emptyString)
				{
					AddToComboString(comboPendingTrickShortString, comboPendingTrickMediumString);
				}
				// The outgoing pending score is banked before the new trick is scored from
				// scratch. Passing the gathered amount as both total and delta gives grabs and
				// spins credit for all of it.
				comboTotalScore += comboPendingTrickScore;
				comboPendingTrickParam = comboOvertakingTrickParam;
				comboPendingTrickScore = GetTrickValue(trick, comboPendingTrickParam, 0f, comboPendingTrickParam);
				comboPendingTrickLongString = GetTrickString(trick, comboPendingTrickParam, BIKE_TRICK_STRING_STYLE.LONG);
				comboPendingTrickMediumString = GetTrickString(trick, comboPendingTrickParam, BIKE_TRICK_STRING_STYLE.MEDIUM);
				comboPendingTrickShortString = GetTrickString(trick, comboPendingTrickParam, BIKE_TRICK_STRING_STYLE.SHORT);
				latestOvertakingTrick = BIKE_TRICK.NONE;
				comboOvertakingTrickParam = 0f;
			}
		}
		else
		{
			// Non-incrementing reports replace the pending trick unconditionally and are scored
			// with their single amount.
			latestTrick = trick;
			AdjustComboTrickValueFactors(latestTrick);
			AdjustComboBikeTrickTally(latestTrick);
			soundFXManager.PlayTrickPerformedFX();
			if (comboPendingTrickShortString != emptyString)
			{
				AddToComboString(comboPendingTrickShortString, comboPendingTrickMediumString);
			}
			comboTotalScore += comboPendingTrickScore;
			comboPendingTrickParam = param;
			comboPendingTrickScore = GetTrickValue(trick, comboPendingTrickParam, 0f, comboPendingTrickParam);
			comboPendingTrickLongString = GetTrickString(trick, comboPendingTrickParam, BIKE_TRICK_STRING_STYLE.LONG);
			comboPendingTrickMediumString = GetTrickString(trick, comboPendingTrickParam, BIKE_TRICK_STRING_STYLE.MEDIUM);
			comboPendingTrickShortString = GetTrickString(trick, comboPendingTrickParam, BIKE_TRICK_STRING_STYLE.SHORT);
			latestOvertakingTrick = BIKE_TRICK.NONE;
			comboOvertakingTrickParam = 0f;
		}
		// The combo is announced and reported to GameMasterX only when its points are positive, so
		// a first trick worth 0 points shows nothing.
		if (GetComboScore() > 0 && latestTrick == trick)
		{
			if (shouldShowComboScore)
			{
				Announcer.instance.AnnounceCurrentCombo(cameraMan.IsTargetOnRightSide(), GetNonPendingComboString(), GetPendingTrickString(), GetCurrentComboScorePendingString());
			}
			else
			{
				Announcer.instance.AnnounceCurrentCombo(cameraMan.IsTargetOnRightSide(), GetNonPendingComboString(), GetPendingTrickString(), GetCurrentComboLengthPendingString());
			}
			// Reports the trick with its family, accumulated amount, pending points and the combo
			// length including the pending trick.
			GameMasterX.Instance().OnTrickPerformed(latestTrick, GetBikeTrickFamily(latestTrick), comboPendingTrickParam, comboPendingTrickScore, GetComboLength());
		}
	}

	/// <summary>
	/// Flags the current combo; ResetCombo clears the flag.
	/// </summary>
	public void SetComboSloppy()
	{
		isSloppy = true;
	}

	/// <summary>
	/// Ends the combo with an award, either immediately or by starting the banking delay that
	/// Update completes. Calling it again while banking does not restart the timer, and an empty
	/// combo is ignored.
	/// </summary>
	public void AwardCombo(bool immediate = false)
	{
		if (GetComboLength() != 0)
		{
			if (immediate)
			{
				CommitAwardCombo();
			}
			else if (!isBankingCombo)
			{
				isBankingCombo = true;
				bankingStartTime = Time.timeSinceLevelLoad;
			}
		}
	}

	/// <summary>
	/// Discards the combo. When it had points, it plays the lost sound and announces what was lost.
	/// In every case the combo's value factors are restored from the run copy and the combo tallies
	/// cleared, so nothing from it carries into the run.
	/// </summary>
	public void CancelCombo()
	{
		if (GetComboScore() > 0)
		{
			soundFXManager.PlayTrickLostFX();
			Announcer.instance.ClearCurrentCombo();
			if (GetComboLength() > 1)
			{
				Announcer.instance.AnnounceLastTrickStringLost(string.Format(stringFormatLastLostTricks, GetComboLength()));
			}
			else
			{
				Announcer.instance.AnnounceLastTrickStringLost(stringFormatLastLostTrick);
			}
			Announcer.instance.AnnounceLastComboStringLost(GetComboString());
			if (shouldShowComboScore)
			{
				Announcer.instance.AnnounceLastComboScoreLost(string.Format(stringFormatLastComboScore, GetFinalComboScore()));
			}
		}
		ResetComboTrickValueFactors();
		ResetComboBikeTrickTally();
		ResetCombo();
	}

	/// <summary>
	/// Awards the combo: adds length times points to totalScore, passes the same amount to
	/// bicycle.AddScoreToPowerUpTime, updates the averages and announces the win. It then copies
	/// combo factors and tallies into the run and resets the combo.
	/// </summary>
	private void CommitAwardCombo()
	{
		if (GetComboLength() == 0)
		{
			return;
		}
		soundFXManager.PlayTrickAwardedFX();
		// The final score is read before ResetCombo clears the pending trick and the length it
		// depends on.
		int finalComboScore = GetFinalComboScore();
		totalScore += finalComboScore;
		bicycle.AddScoreToPowerUpTime(finalComboScore);
		totalNumCombos += 1f;
		// Adds the number of distinct tricks in this combo: Manual twice and Barspin once adds 2.
		for (int i = 0; i < 42; i++)
		{
			if (comboBikeTrickTally[i] > 0)
			{
				sumOfComboVarieties += 1f;
			}
		}
		Announcer.instance.ClearCurrentCombo();
		Announcer.instance.AnnounceLastTrickStringWon(string.Format(stringFormatLastWonTricks, GetComboLength()));
		Announcer.instance.AnnounceLastComboStringWon(GetComboString());
		if (shouldShowComboScore)
		{
			Announcer.instance.AnnounceLastComboScoreWon(string.Format(stringFormatLastComboScore, finalComboScore));
		}
		// Committing keeps the lowered factors, so tricks repeated in awarded combos stay cheaper
		// in later combos until they recover.
		CommitComboTrickValueFactors();
		CommitComboBikeTrickTally();
		GameMasterX.Instance().OnComboAwarded();
		ResetCombo();
	}

	/// <summary>
	/// Clears both combo and run tallies; it is called only from _Start, when a run begins.
	/// </summary>
	private void ResetBikeTrickTally()
	{
		for (int i = 0; i < 42; i++)
		{
			comboBikeTrickTally[i] = 0;
		}
		for (int j = 0; j < 23; j++)
		{
			comboBikeTrickFamilyTally[j] = 0;
			mainBikeTrickFamilyTally[j] = 0;
		}
	}

	/// <summary>
	/// Clears only the combo tallies, keeping the run totals.
	/// </summary>
	private void ResetComboBikeTrickTally()
	{
		for (int i = 0; i < 42; i++)
		{
			comboBikeTrickTally[i] = 0;
		}
		for (int j = 0; j < 23; j++)
		{
			comboBikeTrickFamilyTally[j] = 0;
		}
	}

	/// <summary>
	/// Moves combo family counts into the run tally. Per-trick counts are simply cleared, since
	/// only the variety sum used them.
	/// </summary>
	private void CommitComboBikeTrickTally()
	{
		for (int i = 0; i < 42; i++)
		{
			comboBikeTrickTally[i] = 0;
		}
		for (int j = 0; j < 23; j++)
		{
			mainBikeTrickFamilyTally[j] += comboBikeTrickFamilyTally[j];
			comboBikeTrickFamilyTally[j] = 0;
		}
	}

	/// <summary>
	/// Counts one use of the trick and one of its family in the current combo.
	/// </summary>
	private void AdjustComboBikeTrickTally(BIKE_TRICK nextTrick)
	{
		comboBikeTrickTally[(int)nextTrick]++;
		comboBikeTrickFamilyTally[(int)GetBikeTrickFamily(nextTrick)]++;
	}

	/// <summary>
	/// Throws away this combo's factor changes by copying back the run values.
	/// </summary>
	private void ResetComboTrickValueFactors()
	{
		for (int i = 0; i < 42; i++)
		{
			dynamicComboTrickValueFactors[i] = dynamicMainTrickValueFactors[i];
		}
	}

	/// <summary>
	/// Keeps this combo's factor changes for the rest of the run.
	/// </summary>
	private void CommitComboTrickValueFactors()
	{
		for (int i = 0; i < 42; i++)
		{
			dynamicMainTrickValueFactors[i] = dynamicComboTrickValueFactors[i];
		}
	}

	/// <summary>
	/// Every trick starts a run at the top factor of 1.22.
	/// </summary>
	private void ResetTrickValueFactors()
	{
		for (int i = 0; i < 42; i++)
		{
			dynamicMainTrickValueFactors[i] = 1.22f;
			dynamicComboTrickValueFactors[i] = 1.22f;
		}
	}

	/// <summary>
	/// Each new trick raises every factor by 0.02, up to 1.22, then cuts the chosen trick's factor
	/// by 0.22 within 0.2 to 1. Starting from 1.22, one manual leaves its factor at 1.0, and
	/// repeats give 0.80, 0.60, 0.40 and 0.20. It then stays at 0.2, while the other factors
	/// recover by 0.02 per trick.
	/// </summary>
	private void AdjustComboTrickValueFactors(BIKE_TRICK nextTrick)
	{
		for (int i = 0; i < 42; i++)
		{
			dynamicComboTrickValueFactors[i] = Mathf.Clamp(dynamicComboTrickValueFactors[i] + 0.02f, 0.22f, 1.22f);
		}
		dynamicComboTrickValueFactors[(int)nextTrick] = Mathf.Clamp(dynamicComboTrickValueFactors[(int)nextTrick] - 0.22f, 0.2f, 1f);
	}

	/// <summary>
	/// Clears the combo's history, scores, pending and overtaking state and the banking flag.
	/// Tallies and factors are handled by the callers.
	/// </summary>
	private void ResetCombo()
	{
		isBankingCombo = false;
		isSloppy = false;
		bankingStartTime = 0f;
		comboShortStrings[0] = emptyString;
		comboShortStrings[1] = emptyString;
		comboShortStrings[2] = emptyString;
		comboMediumStrings[0] = emptyString;
		comboMediumStrings[1] = emptyString;
		comboMediumStrings[2] = emptyString;
		comboLength = 0;
		comboPendingTrickLongString = emptyString;
		comboPendingTrickMediumString = emptyString;
		comboPendingTrickShortString = emptyString;
		comboTotalScore = 0;
		comboPendingTrickScore = 0;
		latestTrick = BIKE_TRICK.NONE;
		latestOvertakingTrick = BIKE_TRICK.NONE;
		comboPendingTrickParam = 0f;
		comboOvertakingTrickParam = 0f;
	}

	/// <summary>
	/// Decides whether an incrementing trick has gathered enough amount to replace the pending
	/// trick.
	/// </summary>
	private bool TrickParamMeetsMinimumRequiredToOvertake(BIKE_TRICK latest, BIKE_TRICK trick, float totalParam)
	{
		bool canOvertake = false;
		switch (trick)
		{
			case BIKE_TRICK.BACKFLIP:
				canOvertake = true;
				break;
			case BIKE_TRICK.FRONTFLIP:
				canOvertake = true;
				break;
			case BIKE_TRICK.MANUAL:
				// Manuals and endos need at least 0.2 accumulated.
				canOvertake = totalParam >= 0.2f;
				break;
			case BIKE_TRICK.FAKIEMANUAL:
				canOvertake = totalParam >= 0.2f;
				break;
			case BIKE_TRICK.ENDO:
				canOvertake = totalParam >= 0.2f;
				break;
			case BIKE_TRICK.FAKIEENDO:
				canOvertake = totalParam >= 0.2f;
				break;
			case BIKE_TRICK.POGO:
				canOvertake = true;
				break;
			case BIKE_TRICK.FRONTPOGO:
				canOvertake = true;
				break;
			case BIKE_TRICK.BIGDROP:
				canOvertake = true;
				break;
			case BIKE_TRICK.BIGAIR:
				canOvertake = true;
				break;
			case BIKE_TRICK.LONGAIR:
				canOvertake = true;
				break;
			case BIKE_TRICK.GRINDTRANSFER:
				canOvertake = true;
				break;
			case BIKE_TRICK.RAILRIDE:
				// Rail and grind tricks need 0.1, except when nothing is pending, so a grind can
				// open a combo on its first report.
				canOvertake = latest == BIKE_TRICK.NONE || totalParam >= 0.1f;
				break;
			case BIKE_TRICK.FAKIERAILRIDE:
				canOvertake = latest == BIKE_TRICK.NONE || totalParam >= 0.1f;
				break;
			case BIKE_TRICK.RAILMANUAL:
				canOvertake = latest == BIKE_TRICK.NONE || totalParam >= 0.1f;
				break;
			case BIKE_TRICK.FAKIERAILMANUAL:
				canOvertake = latest == BIKE_TRICK.NONE || totalParam >= 0.1f;
				break;
			case BIKE_TRICK.RAILENDO:
				canOvertake = latest == BIKE_TRICK.NONE || totalParam >= 0.1f;
				break;
			case BIKE_TRICK.FAKIERAILENDO:
				canOvertake = latest == BIKE_TRICK.NONE || totalParam >= 0.1f;
				break;
			case BIKE_TRICK.FIFTYFIFTYGRIND:
				canOvertake = latest == BIKE_TRICK.NONE || totalParam >= 0.1f;
				break;
			case BIKE_TRICK.FAKIEFIFTYFIFTYGRIND:
				canOvertake = latest == BIKE_TRICK.NONE || totalParam >= 0.1f;
				break;
			case BIKE_TRICK.STALLEDFIFTYFIFTYGRIND:
				canOvertake = latest == BIKE_TRICK.NONE || totalParam >= 0.1f;
				break;
			case BIKE_TRICK.FEEBLEGRIND:
				canOvertake = latest == BIKE_TRICK.NONE || totalParam >= 0.1f;
				break;
			case BIKE_TRICK.FAKIEFEEBLEGRIND:
				canOvertake = latest == BIKE_TRICK.NONE || totalParam >= 0.1f;
				break;
			case BIKE_TRICK.STALLEDFEEBLEGRIND:
				canOvertake = latest == BIKE_TRICK.NONE || totalParam >= 0.1f;
				break;
			case BIKE_TRICK.SMITHGRIND:
				canOvertake = latest == BIKE_TRICK.NONE || totalParam >= 0.1f;
				break;
			case BIKE_TRICK.FAKIESMITHGRIND:
				canOvertake = latest == BIKE_TRICK.NONE || totalParam >= 0.1f;
				break;
			case BIKE_TRICK.STALLEDSMITHGRIND:
				canOvertake = latest == BIKE_TRICK.NONE || totalParam >= 0.1f;
				break;
			case BIKE_TRICK.ICEPICKGRIND:
				canOvertake = latest == BIKE_TRICK.NONE || totalParam >= 0.1f;
				break;
			case BIKE_TRICK.FAKIEICEPICKGRIND:
				canOvertake = latest == BIKE_TRICK.NONE || totalParam >= 0.1f;
				break;
			case BIKE_TRICK.STALLEDICEPICKGRIND:
				canOvertake = latest == BIKE_TRICK.NONE || totalParam >= 0.1f;
				break;
			case BIKE_TRICK.TOOTHPICKGRIND:
				canOvertake = latest == BIKE_TRICK.NONE || totalParam >= 0.1f;
				break;
			case BIKE_TRICK.FAKIETOOTHPICKGRIND:
				canOvertake = latest == BIKE_TRICK.NONE || totalParam >= 0.1f;
				break;
			case BIKE_TRICK.STALLEDTOOTHPICKGRIND:
				canOvertake = latest == BIKE_TRICK.NONE || totalParam >= 0.1f;
				break;
			case BIKE_TRICK.SUPERMANSEATGRAB:
				canOvertake = true;
				break;
			case BIKE_TRICK.THREESIXTY:
				canOvertake = true;
				break;
			case BIKE_TRICK.TAILWHIP:
				canOvertake = true;
				break;
			case BIKE_TRICK.TABLETOP:
				canOvertake = true;
				break;
			case BIKE_TRICK.CANCAN:
				canOvertake = true;
				break;
			case BIKE_TRICK.BARSPIN:
				canOvertake = true;
				break;
			case BIKE_TRICK.NOHANDER:
				canOvertake = true;
				break;
			case BIKE_TRICK.DECADE:
				canOvertake = true;
				break;
			// Unknown values, NONE included, are allowed and logged.
			default:
				canOvertake = true;
				MonoBehaviour.print("ERROR! TrickParamMeetsMinimumRequired called for unknown trick " + trick);
				break;
		}
		return canOvertake;
	}

	/// <summary>
	/// Scores a trick from its factor and amount. Tricks in the first switch score factor times
	/// total amount times base value, recomputed from the total each time. Grabs and spins in the
	/// second switch add to the current score: factor times the new amount times base value times a
	/// height bonus.
	/// </summary>
	private int GetTrickValue(BIKE_TRICK trick, float paramTotal, float trickCurrentScore, float paramDelta)
	{
		float trickValue = 0f;
		float valueFactor = dynamicComboTrickValueFactors[(int)trick];
		float heightFactor = 0f;
		switch (trick)
		{
			// Example: factor 1.0, amount 0.5 s and manualValue 100 give 50 points.
			case BIKE_TRICK.BACKFLIP:
				trickValue = valueFactor * paramTotal * backflipValue;
				break;
			case BIKE_TRICK.FRONTFLIP:
				trickValue = valueFactor * paramTotal * frontflipValue;
				break;
			case BIKE_TRICK.MANUAL:
				trickValue = valueFactor * paramTotal * manualValue;
				break;
			case BIKE_TRICK.FAKIEMANUAL:
				trickValue = valueFactor * paramTotal * fakieManualValue;
				break;
			case BIKE_TRICK.ENDO:
				trickValue = valueFactor * paramTotal * endoValue;
				break;
			case BIKE_TRICK.FAKIEENDO:
				trickValue = valueFactor * paramTotal * fakieEndoValue;
				break;
			case BIKE_TRICK.POGO:
				trickValue = valueFactor * paramTotal * pogoValue;
				break;
			case BIKE_TRICK.FRONTPOGO:
				trickValue = valueFactor * paramTotal * frontPogoValue;
				break;
			case BIKE_TRICK.BIGDROP:
				trickValue = valueFactor * paramTotal * bigDropValue;
				break;
			case BIKE_TRICK.BIGAIR:
				trickValue = valueFactor * paramTotal * bigAirValue;
				break;
			case BIKE_TRICK.LONGAIR:
				trickValue = valueFactor * paramTotal * longAirValue;
				break;
			case BIKE_TRICK.GRINDTRANSFER:
				trickValue = valueFactor * paramTotal * grindTransferValue;
				break;
			case BIKE_TRICK.RAILRIDE:
				trickValue = valueFactor * paramTotal * railRideValue;
				break;
			case BIKE_TRICK.FAKIERAILRIDE:
				trickValue = valueFactor * paramTotal * fakieRailRideValue;
				break;
			case BIKE_TRICK.RAILMANUAL:
				trickValue = valueFactor * paramTotal * railManualValue;
				break;
			case BIKE_TRICK.FAKIERAILMANUAL:
				trickValue = valueFactor * paramTotal * fakieRailManualValue;
				break;
			case BIKE_TRICK.RAILENDO:
				trickValue = valueFactor * paramTotal * railEndoValue;
				break;
			case BIKE_TRICK.FAKIERAILENDO:
				trickValue = valueFactor * paramTotal * fakieRailEndoValue;
				break;
			case BIKE_TRICK.FIFTYFIFTYGRIND:
				trickValue = valueFactor * paramTotal * fiftyFiftyGrindValue;
				break;
			case BIKE_TRICK.FAKIEFIFTYFIFTYGRIND:
				trickValue = valueFactor * paramTotal * fakieFiftyFiftyGrindValue;
				break;
			case BIKE_TRICK.STALLEDFIFTYFIFTYGRIND:
				trickValue = valueFactor * paramTotal * stalledFiftyFiftyGrindValue;
				break;
			case BIKE_TRICK.FEEBLEGRIND:
				trickValue = valueFactor * paramTotal * feebleGrindValue;
				break;
			case BIKE_TRICK.FAKIEFEEBLEGRIND:
				trickValue = valueFactor * paramTotal * fakieFeebleGrindValue;
				break;
			case BIKE_TRICK.STALLEDFEEBLEGRIND:
				trickValue = valueFactor * paramTotal * stalledFeebleGrindValue;
				break;
			case BIKE_TRICK.SMITHGRIND:
				trickValue = valueFactor * paramTotal * smithGrindValue;
				break;
			case BIKE_TRICK.FAKIESMITHGRIND:
				trickValue = valueFactor * paramTotal * fakieSmithGrindValue;
				break;
			case BIKE_TRICK.STALLEDSMITHGRIND:
				trickValue = valueFactor * paramTotal * stalledSmithGrindValue;
				break;
			case BIKE_TRICK.ICEPICKGRIND:
				trickValue = valueFactor * paramTotal * icepickGrindValue;
				break;
			case BIKE_TRICK.FAKIEICEPICKGRIND:
				trickValue = valueFactor * paramTotal * fakieIcepickGrindValue;
				break;
			case BIKE_TRICK.STALLEDICEPICKGRIND:
				trickValue = valueFactor * paramTotal * stalledIcepickGrindValue;
				break;
			case BIKE_TRICK.TOOTHPICKGRIND:
				trickValue = valueFactor * paramTotal * toothpickGrindValue;
				break;
			case BIKE_TRICK.FAKIETOOTHPICKGRIND:
				trickValue = valueFactor * paramTotal * fakieToothpickGrindValue;
				break;
			case BIKE_TRICK.STALLEDTOOTHPICKGRIND:
				trickValue = valueFactor * paramTotal * stalledToothpickGrindValue;
				break;
		}
		// A result of 0 from the first switch falls through to the height-based branch, which
		// matches none of those tricks and returns 0.
		if (trickValue > 0f)
		{
			return Mathf.RoundToInt(trickValue);
		}
		// The height bonus is half the bicycle's current height, never below 1: height 6 gives 3,
		// and height 1.5 gives 1.
		heightFactor = bicycle.GetHeight();
		heightFactor = Mathf.Max(heightFactor / 2f, 1f);
		switch (trick)
		{
			// Example: with current score 0, factor 1.22, one more spin, bonus 3 and value 200,
			// the score is 732. A further spin at the same height adds 732 again, reaching 1464.
			case BIKE_TRICK.SUPERMANSEATGRAB:
				trickValue = trickCurrentScore + valueFactor * paramDelta * heightFactor * supermanSeatGrabValue;
				break;
			case BIKE_TRICK.THREESIXTY:
				trickValue = trickCurrentScore + valueFactor * paramDelta * heightFactor * threesixtyValue;
				break;
			case BIKE_TRICK.TAILWHIP:
				trickValue = trickCurrentScore + valueFactor * paramDelta * heightFactor * tailwhipValue;
				break;
			case BIKE_TRICK.TABLETOP:
				trickValue = trickCurrentScore + valueFactor * paramDelta * heightFactor * tabletopValue;
				break;
			case BIKE_TRICK.CANCAN:
				trickValue = trickCurrentScore + valueFactor * paramDelta * heightFactor * cancanValue;
				break;
			case BIKE_TRICK.BARSPIN:
				trickValue = trickCurrentScore + valueFactor * paramDelta * heightFactor * barspinValue;
				break;
			case BIKE_TRICK.NOHANDER:
				trickValue = trickCurrentScore + valueFactor * paramDelta * heightFactor * nohanderValue;
				break;
			case BIKE_TRICK.DECADE:
				trickValue = trickCurrentScore + valueFactor * paramDelta * heightFactor * decadeValue;
				break;
		}
		return Mathf.RoundToInt(trickValue);
	}
}
