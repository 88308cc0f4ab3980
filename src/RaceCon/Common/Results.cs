/*
 * Holds a closed success-or-error result type and an XML-serialized settings record for one CAN
 * channel. Results come from Success, Error or the implicit conversion from T. Callers branch with
 * Either, or with Force and ForceError, which throw on the wrong case.
 */
using System;
using System.Configuration;
using System.Xml.Serialization;

namespace RaceCon.Common
{
    public record Result<T, TError>
    {
        public static Result<T, TError> Success(T value) => new SuccessCase(value);

        public static Result<T, TError> Error(TError errorData) => new ErrorCase(errorData);

        public static implicit operator Result<T, TError>(T v) => Success(v);

        /// <summary>
        /// Private, so only the nested SuccessCase and ErrorCase can derive, which keeps the union
        /// closed.
        /// </summary>
        private Result() { }

        public bool IsSuccess => this is SuccessCase;

        /// <summary>
        /// The discard arm is unreachable while the constructor stays private.
        /// </summary>
        public TResult Either<TResult>(Func<T, TResult> onSuccess, Func<TError, TResult> onError) => this switch
        {
            SuccessCase(var value) => onSuccess(value),
            ErrorCase(var err) => onError(err),
            _ => throw new ArgumentOutOfRangeException()
        };

        // I know I shouldn't do this but it's convenient in places
        // throwing exceptions in this way is fairly expected.
        public T Force() => Either(x => x, _ => throw new Exception("Forced result out of an Error"));

        /// <summary>
        /// Mirror of Force: returns the error data and throws when the result is a success.
        /// </summary>
        public TError ForceError() => Either(
            _ => throw new Exception("Forced error out of a success"),
            e => e
        );

        private record SuccessCase(T SuccessData) : Result<T, TError>;

        private record ErrorCase(TError ErrorData) : Result<T, TError>;
    }

    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public sealed record CANConfiguration
    {
        [XmlAttribute]
        public HWType Type;
        [XmlAttribute, System.ComponentModel.DefaultValue(false)]
        public bool IsActive;
        [XmlAttribute, System.ComponentModel.DefaultValue(0)]
        public int Port;
        /// <summary>
        /// The initializer matches DefaultValue, so XmlSerializer omits the attribute when the rate
        /// is unchanged.
        /// </summary>
        [XmlAttribute, System.ComponentModel.DefaultValue(1000000)]
        public int NomRate = 1000000;
        [XmlAttribute, System.ComponentModel.DefaultValue(0)]
        public int DataRate;

        public enum HWType
        {
            None = -1,
            [System.ComponentModel.Description("ELRONEX Box")]
            ELRONEXBox = 0,
            Peak = 1
        }
    }
}
