using System;
using System.Collections.Generic;

/// <summary>
/// The recipes catalogue, from the "Recipes" static data set, by ID and by type.
/// </summary>
public class RecipesManager
{
	public static readonly RecipesManager S = new RecipesManager();

	public Dictionary<int, RecipeData> RecipesMap = new Dictionary<int, RecipeData>();
	public Dictionary<RecipeData.Types, BetterList<RecipeData>> TypeRecipesMap = new Dictionary<RecipeData.Types, BetterList<RecipeData>>();

	// Null for an unknown ID.
	public RecipeData this[int id]
	{
		get
		{
			RecipeData recipe;
			return RecipesMap.TryGetValue(id, out recipe) ? recipe : null;
		}
	}

	// Columns: ID, type, resulting item ID, ingredients (ID:amount,...), craft time, flags (QTE,
	// BONUS, RESEARCH or -), linked quest IDs (comma separated or -).
	public void Load()
	{
		RecipesMap.Clear();
		TypeRecipesMap.Clear();
		foreach (string[] row in StorageNames.ReadRows("Recipes"))
		{
			RecipeData recipe = new RecipeData();
			recipe.ID = int.Parse(row[0]);
			recipe.Type = (RecipeData.Types)Enum.Parse(typeof(RecipeData.Types), row[1]);
			recipe.ResultingItemID = int.Parse(row[2]);
			foreach (string ingredient in row[3].Split(','))
			{
				string[] pair = ingredient.Split(':');
				recipe.RequiredIngredientsMap.Add(int.Parse(pair[0]), int.Parse(pair[1]));
			}
			recipe.ActualCraftTime = float.Parse(row[4], System.Globalization.CultureInfo.InvariantCulture);
			recipe.IsQTESupported = row[5].Contains("QTE");
			recipe.IsBonusRecipe = row[5].Contains("BONUS");
			recipe.IsResearch = row[5].Contains("RESEARCH");
			if (row[6] != "-")
				recipe.LinkedQuestIDs = new List<string>(row[6].Split(',')).ConvertAll(int.Parse);
			RecipesMap.Add(recipe.ID, recipe);
			BetterList<RecipeData> recipes;
			if (!TypeRecipesMap.TryGetValue(recipe.Type, out recipes))
				TypeRecipesMap.Add(recipe.Type, recipes = new BetterList<RecipeData>());
			recipes.Add(recipe);
		}
	}

	// The first recipe making the item that the filter (if any) lets through.
	public RecipeData FindRecipe(int itemID, Predicate<RecipeData> filter = null)
	{
		BetterList<RecipeData> recipes = new BetterList<RecipeData>();
		FindRecipes(itemID, filter, ref recipes);
		return recipes.size > 0 ? recipes[0] : null;
	}

	public void FindRecipes(int itemID, Predicate<RecipeData> filter, ref BetterList<RecipeData> recipes)
	{
		foreach (RecipeData recipe in RecipesMap.Values)
		{
			if (recipe.ResultingItemID == itemID && (filter == null || filter(recipe)))
				recipes.Add(recipe);
		}
	}

	// Of the recipes the player can use, the first one the player has the ingredients for, else
	// the first one; null when the player can use none.
	public RecipeData SelectOptimalRecipe(ref BetterList<RecipeData> recipes)
	{
		RecipeData optimal = null;
		for (int i = 0; i < recipes.size; i++)
		{
			RecipeData recipe = recipes[i];
			if (!GameClient.player.CanPlayerAccessRecipe(recipe))
				continue;
			bool bRequired;
			if (GameClient.player.DoesPlayerHaveEnoughCollectiblesForPurchase(null, recipe, out bRequired))
				return recipe;
			if (optimal == null)
				optimal = recipe;
		}
		return optimal;
	}
}
