namespace FenraNix.UI.Components;

/// <summary>The validation state of one member (property) of a model.</summary>
public interface IDataMemberState : IDataState
{
    string MemberName { get; }
}
