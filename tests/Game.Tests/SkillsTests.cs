/*
 * Tests the PlayerSkills catalogue: loading on first use, applying skills to a player, binary save
 * and load, repeated reloads, and loading an updated catalogue from the documents folder. The
 * constructor points GAME_DOCUMENTS at a per-run temporary folder, so a Skills.bytes written under
 * its Data folder is read by Reload in place of the shipped catalogue. The last test deletes that
 * file and reloads, so the shared catalogue is the shipped one again for later tests.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SkillsTests : EngineTest
{
	/// <summary>
	/// The GUID makes the folder unique, so separate runs never read each other's catalogue files.
	/// </summary>
	static readonly string Documents = Path.Combine(Path.GetTempPath(), "skills-tests-" + Guid.NewGuid().ToString("N"));

	public SkillsTests()
	{
		Environment.SetEnvironmentVariable("GAME_DOCUMENTS", Documents);
	}

	[Fact]
	public void CatalogueLoadsOnFirstUseAndSavesAndLoads()
	{
		// The shipped catalogue holds skills of both groups.
		Skill health = PlayerSkills.S.GetSkill(1);
		Skill ammo = PlayerSkills.S.GetSkill(4);
		Assert.Equal(Skill.Groups.CHARACTERISTICS, health.Group);
		Assert.Equal(Skill.Groups.ITEMS, ammo.Group);
		Assert.Null(PlayerSkills.S.GetSkill(99));

		Player player = new Player();
		health.ApplySkill(player);
		ammo.ApplySkill(player);
		// Applying the health skill raises MaxHealth to 110, and the ammo skill gives an ammo
		// stack of 30.
		Assert.Equal(110f, player.PlayerData.MaxHealth);
		Assert.Equal(30, player.Inventory.GetItemsByType(Item.Types.AMMO)[0].Amount);

		MemoryStream stream = new MemoryStream();
		PlayerSkills.S.Save(new BinaryWriter(stream));
		// The stream is rewound so the reader starts at the first byte written.
		stream.Position = 0;
		PlayerSkills copy = new PlayerSkills();
		copy.Load(new BinaryReader(stream));
		Assert.Equal(PlayerSkills.S.SkillsList.Count, copy.SkillsList.Count);
		Assert.Equal(20f, ((CharacteristicsSkill)copy.GetSkill(2)).MaxHealthBonus);
		Assert.Equal(Item.Types.WEAPON, ((ItemsSkill)copy.GetSkill(3)).ItemType);
	}

	[Fact]
	public void ReloadKeepsOneCopyOfEachSkill()
	{
		int count = PlayerSkills.S.SkillsList.Count;
		// Reloading twice must leave the same count, so a reload replaces the list rather than
		// appending to it.
		PlayerSkills.Reload();
		PlayerSkills.Reload();
		Assert.Equal(count, PlayerSkills.S.SkillsList.Count);
		Assert.NotNull(PlayerSkills.S.GetSkill(1));
	}

	[Fact]
	public void DuplicateSkillIDInAnUpdatedCatalogueStopsTheLoadAndKeepsTheFirst()
	{
		PlayerSkills catalogue = new PlayerSkills();
		// Two skills share ID 7, with bonuses 5 and 50, and ID 8 follows them.
		catalogue.SkillsList.Add(new CharacteristicsSkill { ID = 7, MaxHealthBonus = 5f });
		catalogue.SkillsList.Add(new CharacteristicsSkill { ID = 7, MaxHealthBonus = 50f });
		catalogue.SkillsList.Add(new ItemsSkill { ID = 8 });
		string updated = Path.Combine(Documents, "Data", "Skills.bytes");
		Directory.CreateDirectory(Path.GetDirectoryName(updated));
		using (BinaryWriter writer = new BinaryWriter(File.Create(updated)))
			catalogue.Save(writer);
		try
		{
			PlayerSkills.Reload();
			// The load stops at the second ID 7: the first with bonus 5 is kept, ID 8 after it is
			// never read, no shipped skill such as ID 1 is present, and an ArgumentException is
			// logged.
			Assert.Equal(5f, ((CharacteristicsSkill)PlayerSkills.S.GetSkill(7)).MaxHealthBonus);
			Assert.Null(PlayerSkills.S.GetSkill(8));
			Assert.Null(PlayerSkills.S.GetSkill(1));
			Assert.Contains(Engine.Log, (line) => line.StartsWith("Exception: System.ArgumentException"));
		}
		finally
		{
			File.Delete(updated);
			PlayerSkills.Reload();
		}
		Assert.NotNull(PlayerSkills.S.GetSkill(1));
	}
}
