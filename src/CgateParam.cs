/// <summary>
/// Binds GateData entities to the shared CbaseParam base type and adds no members of its own.
/// </summary>
public class CgateParam : CbaseParam<elrinex.entity.GateData> {
}
