/*
 * Checks clothing items dropped on a character or elsewhere. A drop on the character swaps the
 * item's index with what she wore, a ground drop folds and sorts the item, and a table drop
 * parents it to the table. Cloth builds each item with Item, tags it with its slot, strips
 * Interactable so only ClothAttacherObjects handles it, and gives it three folded and three
 * unfolded sprites named by index.
 */
using UnityEngine;
using Xunit;

public class DressTests : Room
{
	CharacterManager girl;

	ClothAttacherObjects Cloth(string tag, float x, int index)
	{
		var go = Item(tag + "Item", x, 2);
		go.tag = tag;
		// DestroyImmediate removes Interactable at once, before ClothAttacherObjects is added.
		Object.DestroyImmediate(go.GetComponent<Interactable>());
		return With<ClothAttacherObjects>(go, c =>
		{
			c.targetObjectTag = "Character";
			c.currentIndexHolding = index;
			c.arrayOfAreasToCollideWith = new Collider2D[] { table.GetComponent<Collider2D>() };
			c.arrayOfFoldedTextures = new[] { Blank(1, 1, "folded0"), Blank(1, 1, "folded1"), Blank(1, 1, "folded2") };
			c.arrayofUnFoldedTexture = new[] { Blank(1, 1, "unfolded0"), Blank(1, 1, "unfolded1"), Blank(1, 1, "unfolded2") };
		});
	}

	[Fact]
	public void J3_PentAndShoesDroppedOnCharacterDressIt()
	{
		ClothAttacherObjects pent = null, shoes = null;
		// The girl starts in pent 1. Dropping pent 0 dresses her in 0 and leaves the item holding
		// 1; shoes 2 give her shoes 2 and the item takes 1. Her shirt, untouched, stays 1.
		BuildRoom(() => { girl = Character("Girl", null, 0, 1); pent = Cloth("Pent", -2, 0); shoes = Cloth("Shoes", -1, 2); });
		Assert.Equal(1, girl.currentPentNumber);
		Drag(pent.transform.position, At(0, 1));
		Drag(shoes.transform.position, At(0, 1));
		Assert.Equal(0, girl.currentPentNumber);
		Assert.True(girl.arrayOfPents[0].activeSelf);
		Assert.False(girl.arrayOfPents[1].activeSelf);
		Assert.Equal(1, pent.currentIndexHolding);
		Assert.Equal(2, girl.currentShoesNumber);
		Assert.True(girl.arrayOfShoes[2].activeSelf);
		Assert.Equal(1, shoes.currentIndexHolding);
		Assert.Equal(1, girl.currentShirtNumber);
	}

	[Fact]
	public void J5_ShirtSwapsWithCharacterFoldsToGroundThenGoesOnTable()
	{
		ClothAttacherObjects shirt = null;
		BuildRoom(() => { girl = Character("Girl", null, 0, 1); shirt = Cloth("Shirt", -2, 2); });
		SpriteRenderer look = shirt.GetComponent<SpriteRenderer>();
		// While held, the item shows the unfolded sprite for index 2.
		Host.Press(ScreenAt(shirt.transform.position));
		Assert.Equal("unfolded2", look.sprite.name);
		Host.Release();
		Host.Wait(1);
		Drag(shirt.transform.position, At(0, 1));
		// After the swap the item holds index 1, shows folded1 and falls to y = -3, without
		// gaining a second collider.
		Assert.True(girl.arrayOfShirts[2].activeSelf);
		Assert.Equal(1, shirt.currentIndexHolding);
		Assert.Equal("folded1", look.sprite.name);
		Assert.Equal(-3, shirt.transform.position.y, 3);
		Assert.Single(shirt.gameObject.GetComponents<BoxCollider2D>());

		// On the table it becomes a child of table slot 0 at sorting order 5.
		Drag(shirt.transform.position, At(2, 0));
		Assert.Same(table.transform.GetChild(0), shirt.transform.parent);
		Assert.Equal(5, look.sortingOrder);
	}

	[Fact]
	public void ClothDroppedOnGroundIsFoldedAndSortedByHeight()
	{
		ClothAttacherObjects shirt = null;
		BuildRoom(() => shirt = Cloth("Shirt", -2, 0));
		// A ground drop at y = -3 with index 0 expects folded0 and sorting order 840.
		Drag(shirt.transform.position, At(-6, -3));
		Assert.Equal("folded0", shirt.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(840, shirt.GetComponent<SpriteRenderer>().sortingOrder);
	}
}
