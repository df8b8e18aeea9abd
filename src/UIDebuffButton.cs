using Debuffs;
using UnityEngine;

/// <summary>
/// A button of the HUD's debuffs group: a kind of debuff with the count of its debuffs on the
/// player, or a notice (a clicker heard, mobs alerted, radiation shelter) with an icon of its own.
/// </summary>
public class UIDebuffButton : UICustomButton
{
	// The icons of the kinds of debuffs the HUD shows, by type code.
	private static readonly string[] DebuffIcons = { "radiation", "bleeding", "fracture", "poisoning", "hunger", "cold", "fear", "blindness", "fatigue" };

	// The icon, which fades with the labels.
	public UIWidget Icon;

	// The clicker mob this button tells of, with its icon, and the period and the start of its
	// sound.
	public Transform MobController
	{
		get { return mobController; }
		set
		{
			mobController = value;
			if (value != null)
				SetCustomTexture("ClickerIndicator");
		}
	}

	private Transform mobController;
	public float ClickerSoundPeriod;
	public float ClickerSoundStartTime;

	private BaseDebuff debuff;
	private int count;

	public static bool IsDebuffSupported(BaseDebuff debuff)
	{
		int typeCode = debuff.GetTypeCode();
		return typeCode >= 0 && typeCode < DebuffIcons.Length;
	}

	public BaseDebuff Debuff
	{
		get { return debuff; }
		set
		{
			debuff = value;
			if (debuff != null)
				setIcon("Debuffs", DebuffIcons[debuff.GetTypeCode()]);
		}
	}

	// The count shows from two debuffs of the kind.
	public int Count
	{
		get { return count; }
		set
		{
			count = value;
			Text = count > 1 ? count.ToString() : string.Empty;
		}
	}

	public float Alpha
	{
		set
		{
			Icon.alpha = value;
			foreach (UILabel label in Labels)
				label.alpha = value;
		}
	}

	public void SetCustomTexture(string textureName)
	{
		setIcon("HUD", textureName);
	}

	public void SetCustomBuffTexture(string textureName)
	{
		setIcon("Buffs", textureName);
	}

	private void setIcon(string subFolder, string iconName)
	{
		DynamicIconSubFolder = subFolder;
		DynamicIcon = iconName;
	}
}
