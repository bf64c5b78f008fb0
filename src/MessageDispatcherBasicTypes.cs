/// <summary>
/// Message payloads that carry one plain value.
/// </summary>
public static class MessageDispatcherBasicTypes
{
    /// <summary>
    /// These class wrappers give a plain value an object that can be sent as a message payload;
    /// receivers read or change the public Value field directly.
    /// </summary>
    public class IntValue
    {
        public int Value;
        public IntValue( int value ) { Value = value; }
    }

    public class FloatValue
    {
        public float Value;
        public FloatValue( float value ) { Value = value; }
    }

    public class BoolValue
    {
        public bool Value;
        public BoolValue( bool value ) { Value = value; }
    }

    public class StringValue
    {
        public string Value;
        public StringValue( string value ) { Value = value; }
    }
}
