/*
 * Runs two members through a validator that combines rule attributes on Name and Age with a fluent
 * range rule on Points, then prints whether each is valid and every failing property's messages.
 */
using System;
using Samurai.Validation;
using Samurai.Validation.Rules;

public class Member
{
    [StringLengthRule(MinimumAllowed = "2", MaximumAllowed = "5")]
    public string Name { get; set; }

    [IntegerRangeRule(MinimumAllowed = "18", MaximumAllowed = "99", InvalidMessage = "Age out of range")]
    public int Age { get; set; }

    public long Points { get; set; }
}

public static class Program
{
    public static void Main()
    {
        Check(new Member { Name = "A", Age = 12, Points = 500 });
        Check(new Member { Name = "Ann", Age = 30, Points = 50 });
    }

    private static void Check(Member member)
    {
        var validator = Validator<Member>.Create(member);
        // Each Check builds a fresh validator, so this rule is added on every call. The first
        // member's 500 fails it and the second member's 50 passes.
        validator.Ensure(x => x.Points).IsBetween(0, 100).WithMessage("Points must be 0 to 100");

        var result = validator.Validate();
        Console.WriteLine("{0}, {1}, {2}: IsValid = {3}", member.Name, member.Age, member.Points, result.IsValid);

        foreach (var property in result.InvalidProperties)
        {
            Console.WriteLine("  {0}: {1}", property.Key, string.Join("; ", property.Value));
        }
    }
}
