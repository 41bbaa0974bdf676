// The high score list order and the survival attacks' name order.
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class SortingTests : TestScene
{
	[Fact]
	public void ScoreComparerPutsTheHighestScoreFirst()
	{
		// The two equal 1200 scores are told apart only by name, and ArrayList.Sort need not keep
		// their order, so only the scores are compared.
		ArrayList list = new ArrayList();
		foreach (int s in new[] { 300, 1200, 50, 1200 })
			list.Add(new PlayerScoreData { player_name = "p" + s, score = s });
		list.Sort(new ScoreComparer());
		Assert.Equal(new[] { 1200, 1200, 300, 50 }, ((PlayerScoreData[])list.ToArray(typeof(PlayerScoreData))).Select(d => d.score));
	}

	[Fact]
	public void SurvivalAttacksSortByTheirTemplateObjectName()
	{
		ArrayList list = new ArrayList();
		foreach (string n in new[] { "wave_c", "wave_a", "wave_b" })
			list.Add(new SurvivalAttackInfo { attack_template = new GameObject(n).AddComponent<attack_spline>() });
		// The comparer orders by the name of the GameObject holding the attack_spline template, so
		// "wave_c", "wave_a", "wave_b" become a, b, c.
		list.Sort(new SurvivalAttackNameComparer());
		Assert.Equal("wave_a", ((SurvivalAttackInfo)list[0]).attack_template.name);
		Assert.Equal("wave_c", ((SurvivalAttackInfo)list[2]).attack_template.name);
	}
}
