#pragma warning disable 1591

namespace EnglishFootball.Droid {
    public partial class Resource {

        public partial class Drawable  {
            
            public const int _blankescudo = 2131165184;
            public const int arsenal = 2131165185;
            public const int astonvilla = 2131165186;
            public const int bg_blue_radius_10dp = 2131165187;
            public const int bg_gray_radius_10dp = 2131165188;
            public const int bg_green_radius_10dp = 2131165189;
            public const int blackburn = 2131165190;
            public const int bournemouth = 2131165191;
            public const int brentford = 2131165192;
            public const int brighton = 2131165193;
            public const int bristolcity = 2131165194;
            public const int burnley = 2131165195;
            public const int cardiff = 2131165196;
            public const int chelsea = 2131165197;
            public const int coventry = 2131165198;
            public const int crystalpalace = 2131165199;
            public const int derbycounty = 2131165200;
            public const int everton = 2131165201;
            public const int fulham = 2131165202;
            public const int genesis_detalhes = 2131165203;
            public const int genesis_detalhes_selected = 2131165204;
            public const int hullcity = 2131165205;
            public const int ic_launcher = 2131165206;
            public const int iconball = 2131165207;
            public const int icondown = 2131165208;
            public const int iconequal = 2131165209;
            public const int iconnogoal = 2131165210;
            public const int iconredcard = 2131165211;
            public const int iconup = 2131165212;
            public const int iconyellowcard = 2131165213;
            public const int ipswich = 2131165214;
            public const int leeds = 2131165215;
            public const int leicester = 2131165216;
            public const int liverpool = 2131165217;
            public const int lutontown = 2131165218;
            public const int manchestercity = 2131165219;
            public const int manchesterunited = 2131165220;
            public const int middlesbrough = 2131165221;
            public const int millwall = 2131165222;
            public const int newcastle = 2131165223;
            public const int noimage = 2131165224;
            public const int norwich = 2131165225;
            public const int notification_icon = 2131165226;
            public const int nottinghamforest = 2131165227;
            public const int oxfordunited = 2131165228;
            public const int players_black = 2131165229;
            public const int players_black_selected = 2131165230;
            public const int plymouth = 2131165231;
            public const int portsmouth = 2131165232;
            public const int preston = 2131165233;
            public const int qpr = 2131165234;
            public const int sheffieldunited = 2131165235;
            public const int sheffieldwednesday = 2131165236;
            public const int soccer_ball_normal = 2131165237;
            public const int soccer_ball_selected = 2131165238;
            public const int southampton = 2131165239;
            public const int stokecity = 2131165240;
            public const int sunderland = 2131165241;
            public const int swansea = 2131165242;
            public const int tottenham = 2131165243;
            public const int watford = 2131165244;
            public const int westbrom = 2131165245;
            public const int westham = 2131165246;
            public const int wolves = 2131165247;
            
            static Drawable() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Drawable() {
            }
        }

        public partial class Id  {
            
            public const int adView = 2131230720;
            public const int btnAgoraNao = 2131230721;
            public const int btnPronto = 2131230722;
            public const int btnRodadaAnterior = 2131230723;
            public const int btnRodadaProxima = 2131230724;
            public const int cdvDalteto = 2131230725;
            public const int cdvFacebook = 2131230726;
            public const int cdvFeedback = 2131230727;
            public const int cdvInstagram = 2131230728;
            public const int cdvMeuTime = 2131230729;
            public const int cdvOutrosApps = 2131230730;
            public const int cdvPoliticaPrivacidade = 2131230731;
            public const int cdvRate = 2131230732;
            public const int cdvShare = 2131230733;
            public const int cdvTwitter = 2131230734;
            public const int imgEscudo = 2131230735;
            public const int imvEscudo = 2131230736;
            public const int list = 2131230737;
            public const int listView = 2131230738;
            public const int llMensagemAlerta = 2131230739;
            public const int ll_MensagemAlerta = 2131230740;
            public const int lstTimes = 2131230741;
            public const int menu_atualizar = 2131230742;
            public const int menu_compartilhar = 2131230743;
            public const int menu_configuracoes = 2131230744;
            public const int menu_primeiraDivisao = 2131230745;
            public const int menu_segundaDivisao = 2131230746;
            public const int menu_sobre = 2131230747;
            public const int pbSettings = 2131230748;
            public const int swipeRefresh = 2131230749;
            public const int swtAlertaGeral = 2131230750;
            public const int swtAlertaGeralMeuTime = 2131230751;
            public const int swtAlertaGol = 2131230752;
            public const int swtJogosAnteriores = 2131230753;
            public const int tabs = 2131230754;
            public const int toobar = 2131230755;
            public const int toolbar = 2131230756;
            public const int tvwNomeTime = 2131230757;
            public const int txtMensagemAlerta = 2131230758;
            public const int txtNomeTime = 2131230759;
            public const int txtTituloNoticia = 2131230760;
            public const int txt_MensagemAlerta = 2131230761;
            public const int txttituloSelecaoView = 2131230762;
            public const int viewpager = 2131230763;
            public const int webView = 2131230764;
            
            static Id() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Id() {
            }
        }

        public partial class Layout  {
            
            public const int ConfiguracoesLayout = 2131492864;
            public const int DialogEscolhaTime = 2131492865;
            public const int SelecaoTimeView = 2131492866;
            public const int SobreLayout = 2131492867;
            public const int activity_jogo = 2131492868;
            public const int activity_lista_times = 2131492869;
            public const int activity_main = 2131492870;
            public const int activity_noticia_item = 2131492871;
            public const int activity_politica_privacidade = 2131492872;
            public const int fragment_classificacao_layout = 2131492873;
            public const int fragment_jogo_comparativo_layout = 2131492874;
            public const int fragment_jogo_escalacao_layout = 2131492875;
            public const int fragment_jogo_eventos_layout = 2131492876;
            public const int fragment_jogos_layout = 2131492877;
            public const int fragment_noticias_layout = 2131492878;
            public const int fragment_time_detalhes_layout = 2131492879;
            public const int fragment_time_elenco_layout = 2131492880;
            public const int fragment_time_jogos_layout = 2131492881;
            public const int view_classificacao_layout = 2131492882;
            public const int view_classificacao_layout_item = 2131492883;
            public const int view_estatisticas_layout_item = 2131492884;
            public const int view_jogo_escalacao_layout_item = 2131492885;
            public const int view_jogo_eventos_layout_item = 2131492886;
            public const int view_jogos_layout_item = 2131492887;
            public const int view_lista_times_item = 2131492888;
            public const int view_noticias_layout_item = 2131492889;
            public const int view_time_elenco_layout_item = 2131492890;
            public const int view_time_jogos_layout_item = 2131492891;
            
            static Layout() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Layout() {
            }
        }

        public partial class Menu  {
            
            public const int menu_jogo = 2131558400;
            public const int menu_main = 2131558401;
            
            static Menu() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Menu() {
            }
        }

        public partial class Style  {
            
            public const int AppTheme = 2131755231;
            public const int AppThemeDark = 2131755230;
            public const int AppThemeDarkAction = 2131755232;
            public const int AppTheme_Splash = 2131755233;
            
            static Style() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style() {
            }
        }
    }
}
#pragma warning restore 1591
