/// <summary>
/// Names three cars, Mustang, Camaro and Lamborghini, numbered 0 to 2.
/// </summary>
public enum CarType
{
    Mustang,
    Camaro,
    Lamborghini
}
