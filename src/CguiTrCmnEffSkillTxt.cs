/// <summary>
/// Uses the base text effect unchanged, including its default animation state.
/// </summary>
public class CguiTrCmnEffSkillTxt : CguiTrCmnEffLimitTxt{
}
