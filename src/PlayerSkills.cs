/*
 * Keeps the skill catalog in one lazily created shared instance, filled from data loaded through
 * Useful.LoadUpdatableData with this object as the target. Skills are held both in an ordered list
 * and in a map keyed by ID for GetSkill. Each stored record is a group byte followed by the
 * skill's own data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PlayerSkills : ISerializable
{
	private byte version = 0;
	
	public List<Skill> SkillsList = new List<Skill>(50);
	private Dictionary<int, Skill> skillsMap = new Dictionary<int, Skill>();
	

	#region Singleton
	
	private static PlayerSkills instance = null;
	public static PlayerSkills S
	{
		get { if (instance == null) createInstance();  return instance; }
	}
	
	public static bool IsInitialized
	{
		get { return instance != null; }
	}
	
	/// <summary>
	/// Clears first because Load appends, and the map's Add throws when an ID is already present.
	/// </summary>
	public static void Reload()
	{
		if (IsInitialized)
		{
			instance.Clear();
			instance.LoadData();
		}
		else
			createInstance();
	}

	private static void createInstance()
	{
		instance = new PlayerSkills();
		instance.LoadData();
	}
	
	#endregion
	
	#region Methods
	
	public PlayerSkills()
	{
		;
	}
	
	public void Clear()
	{
		SkillsList.Clear();
		skillsMap.Clear();
	}
	
	public Skill GetSkill(int id)
	{
		Skill skill = null;
		// Returns null for an unknown ID instead of throwing.
		return skillsMap.TryGetValue(id, out skill) ? skill : null;
	}
	
	private bool LoadData()
	{
		return Useful.LoadUpdatableData("Skills", "Data", this, 0d);
	}
	
	
	#endregion
	
	#region ISerializable
	
	public void Save(BinaryWriter writer)
	{
		writer.Write(version);

		writer.Write(SkillsList.Count);
		for(int i = 0; i < SkillsList.Count; ++i)
		{   
			Skill skill = SkillsList[i];
			// The group byte comes first so that Load can have SkillsFactory.CreateSkill build the
			// matching concrete type before that skill reads its own data.
			writer.Write((byte)skill.Group);
			skill.Save(writer);
		}
	}
	
	public void Load(BinaryReader reader)
	{
		byte version = reader.ReadByte();

		int count = reader.ReadInt32();
		for(int i = 0; i < count; ++i)
		{
			Skill.Groups skillGroup = (Skill.Groups)reader.ReadByte();
			Skill skill = SkillsFactory.CreateSkill(skillGroup);
			skill.Load(reader);
			SkillsList.Add(skill);
			// A duplicate ID within one record makes Add throw, after the skill has already been
			// appended to the list.
			skillsMap.Add(skill.ID, skill);
		}
	}
	
	#endregion
}
