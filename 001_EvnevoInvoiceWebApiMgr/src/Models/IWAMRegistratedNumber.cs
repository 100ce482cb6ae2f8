/*
 * Defines the shapes Newtonsoft.Json fills from a registration-number API response. ResponseData
 * is the top level, holding the result counts, the split into parts and the list of announcement
 * records, and Announcement is one record. Each JsonProperty attribute ties a property to its JSON
 * key. Renaming a C# property therefore keeps the mapping, but changing a PropertyName breaks it.
 * Codes and flags are nullable ints, so a JSON null becomes null, while dates stay strings with no
 * date type applied.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Evnevo.InvoiceWebApiMgr.Models
{
    /// <summary>
    /// Serves only as a container for the two nested types; an instance of the outer class carries
    /// no data.
    /// </summary>
    public class IWAMRegistratedNumber
    {
        public IWAMRegistratedNumber() { }

        /// <summary>
        /// The three counts are plain ints, so a missing key leaves 0 but a JSON null fails
        /// deserialization. The announcement list has no initializer, so it is null when the key is
        /// absent. Check it before iterating, even when count is read first.
        /// </summary>
        public class ResponseData
        {
            /// <summary>最終更新年月日</summary>
            [JsonProperty(PropertyName = "lastUpdateDate")]
            public string lastUpdateDate { get; set; }

            /// <summary>結果件数</summary>
            [JsonProperty(PropertyName = "count")]
            public int count { get; set; }
            /// <summary>結果内容段数</summary>
            [JsonProperty(PropertyName = "divideNumber")]
            public int divideNumber { get; set; }
            /// <summary>分割サイズ</summary>
            [JsonProperty(PropertyName = "divideSize")]
            public int divideSize { get; set; }

            /// <summary>API実施結果</summary>
            [JsonProperty(PropertyName = "announcement")]
            public List<Announcement> announcement { get; set; }

        }

        /// <summary>
        /// Every property is either a string or a nullable int, so a key that is absent or null
        /// leaves null and does not fail deserialization. Callers must tell null apart from 0; for
        /// example, a latest flag of null is not the same as a latest flag of 0. The prefecture and
        /// city codes are held as numbers, so they compare and print without any leading zeros. A
        /// JSON number beyond the int range still fails, as it would for a plain int.
        /// </summary>
        public class Announcement
        {
            /// <summary>システムにて一意に付与する通番。差分確認用データとして利用者が管理する際のキーとして利用可能。</summary>
            [JsonProperty(PropertyName = "sequenceNumber")]
            public int? sequenceNumber { get; set; }

            /// <summary>登録番号。(A-Z)と数字12桁の計13桁で構成される。</summary>
            [JsonProperty(PropertyName = "registratedNumber")]
            public string registratedNumber { get; set; }

            /// <summary>履歴情報であるか否かを表すフラグ</summary>
            [JsonProperty(PropertyName = "process")]
            public int? process { get; set; }

            /// <summary>変更前履歴で存在しうるフラグ。変更前後の区別に使用可能。</summary>
            [JsonProperty(PropertyName = "correct")]
            public int? correct { get; set; }

            /// <summary>登録区分</summary>
            [JsonProperty(PropertyName = "kind")]
            public int? kind { get; set; }

            /// <summary>本店所在地国</summary>
            [JsonProperty(PropertyName = "country")]
            public int? country { get; set; }

            /// <summary>最新履歴であるか否かを表すフラグ</summary>
            [JsonProperty(PropertyName = "latest")]
            public int? latest { get; set; }

            /// <summary>登録日。ISO8601形式で出力。</summary>
            [JsonProperty(PropertyName = "registrationDate")]
            public string registrationDate { get; set; }

            /// <summary>最終更新日。ISO8601形式で出力。</summary>
            [JsonProperty(PropertyName = "updateDate")]
            public string updateDate { get; set; }

            /// <summary>取消・失効年月日。ISO8601形式で出力。</summary>
            [JsonProperty(PropertyName = "disposalDate")]
            public string disposalDate { get; set; }
            
            /// <summary>（法人のみ）登録有効期間の定めの有無。ISO8601形式で出力。</summary>
            [JsonProperty(PropertyName = "expireDate")]
            public string expireDate { get; set; }

            /// <summary>本店所在地。全角390文字以内。</summary>
            [JsonProperty(PropertyName = "address")]
            public string address { get; set; }

            /// <summary>（法人のみ）本店所在地　都道府県コード</summary>
            [JsonProperty(PropertyName = "addressPrefectureCode")]
            public int? addressPrefectureCode { get; set; }

            /// <summary>（法人のみ）本店所在地　市区町村コード</summary>
            [JsonProperty(PropertyName = "addressCityCode")]
            public int? addressCityCode { get; set; }

            /// <summary>（人格のない社団等のみ）管理人等の住所又は居所。全角120文字以内。</summary>
            [JsonProperty(PropertyName = "addressRequest")]
            public string addressRequest { get; set; }

            /// <summary>管理人等の住所又は居所に、都道府県名を含む場合の都道府県コード</summary>
            [JsonProperty(PropertyName = "addressRequestPrefectureCode")]
            public int? addressRequestPrefectureCode { get; set; }

            /// <summary>管理人等の住所又は居所に、市区町村名を含む場合の市区町村コード</summary>
            [JsonProperty(PropertyName = "addressRequestCityCode")]
            public int? addressRequestCityCode { get; set; }

            /// <summary>フリガナ。全角120文字以内。</summary>
            [JsonProperty(PropertyName = "kana")]
            public string kana { get; set; }

            /// <summary>氏名又は名称。全角120文字以内。適格請求書発行事業者の氏名又は名称。</summary>
            [JsonProperty(PropertyName = "name")]
            public string name { get; set; }

            /// <summary>国内事務所等所在地</summary>
            [JsonProperty(PropertyName = "addressInside" )]
            public string addressInside { get; set; }

            /// <summary>国内事務所等所在地　都道府県コード</summary>
            [JsonProperty(PropertyName = "addressInsidePrefectureCode")]
            public int? addressInsidePrefectureCode { get; set; }

            /// <summary>国内事務所等所在地  市区町村コード</summary>
            [JsonProperty(PropertyName = "addressInsideCityCode")]
            public int? addressInsideCityCode { get; set; }

            /// <summary>（法人のみ）主たる屋号（通称名）。全角80文字以内。</summary>
            [JsonProperty(PropertyName = "tradeName")]
            public string tradeName { get; set; }

            /// <summary>（法人人格のない社団等のみ）主たる事務所の所在地に係る他の従たる事務所の所在地、又は商号若しくは名称、氏名の旧姓若しくは旧氏名、主たる屋号（通称名）又はフリガナに係る全ての変更履歴。全角80文字以内。</summary>
            [JsonProperty(PropertyName = "popularName_previousName")]
            public string popularName_previousName { get; set; }
        }
    }
}
