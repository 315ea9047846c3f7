/// <summary>
/// Specializes CbaseParam for OrbData entities, so all of its behaviour comes from the base class.
/// </summary>
public class CgemParam : CbaseParam<elrinex.entity.OrbData> {
}
