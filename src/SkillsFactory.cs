using System;

/// <summary>
/// Makes the skill class of a group, for loading the skills catalogue.
/// </summary>
public static class SkillsFactory
{
	public static Skill CreateSkill(Skill.Groups group)
	{
		switch (group)
		{
			case Skill.Groups.CHARACTERISTICS:
				return new CharacteristicsSkill();
			case Skill.Groups.ITEMS:
				return new ItemsSkill();
		}
		throw new ArgumentException("Unknown skill group " + group);
	}
}
