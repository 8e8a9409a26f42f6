/*
 * Three user-scoped flags record the chosen screen theme, one per class. Interface.SetarLayout
 * writes all three and saves each, so only one stays true. When none is true, RecuperarLayoutMulti
 * leaves the designer colors.
 */
using System.Configuration;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin.Properties
{
    /// <summary>
    /// Marca do tema branco; Interface.SetarLayout* deixa marcado só o tema escolhido e o grava.
    /// </summary>
    public sealed class Branco : ApplicationSettingsBase
    {
        /// <summary>
        /// The single shared instance is wrapped by Synchronized, so access to its values from
        /// several threads is serialized.
        /// </summary>
        private static readonly Branco defaultInstance = (Branco)Synchronized(new Branco());

        public static Branco Default { get { return defaultInstance; } }

        /// <summary>
        /// Stored per Windows user. Starts as False, so no theme counts as chosen before the first
        /// save.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool layoutAtual { get { return (bool)this["layoutAtual"]; } set { this["layoutAtual"] = value; } }
    }

    /// <summary>
    /// Marca do tema preto.
    /// </summary>
    public sealed class Preto : ApplicationSettingsBase
    {
        private static readonly Preto defaultInstance = (Preto)Synchronized(new Preto());

        public static Preto Default { get { return defaultInstance; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool layoutAtual { get { return (bool)this["layoutAtual"]; } set { this["layoutAtual"] = value; } }
    }

    /// <summary>
    /// Marca do tema azul.
    /// </summary>
    public sealed class Azul : ApplicationSettingsBase
    {
        private static readonly Azul defaultInstance = (Azul)Synchronized(new Azul());

        public static Azul Default { get { return defaultInstance; } }

        /// <summary>
        /// The same property name repeats in each class, but each class is its own settings group,
        /// so the three values are kept apart.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool layoutAtual { get { return (bool)this["layoutAtual"]; } set { this["layoutAtual"] = value; } }
    }
}
