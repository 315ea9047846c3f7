/*
 * Defines the numeric codes and entry-point names used to work with a native crypto, stream and
 * ODF library. GkConst gathers every native constant in one flat uint enum. LHB_OPTION, LHB_RESULT
 * and ODF_RESULT expose the option and result subsets publicly with the same values, so a raw uint
 * from the library can be cast to either. Result codes use 0 for success and set the top bit
 * 0x80000000 on each failure, with a distinct low bit per cause. Symbol pairs readable function
 * names with the exported names the library publishes.
 */
using System;

namespace Selsavio
{
    /// <summary>
    /// C# allows repeated values in an enum, and many groups here overlap. For example, 0x80000000
    /// is GK_CRYPTO_FAILED, GK_CRYPTO_ENCODE_CAPS_IV, GK_CRYPTO_KEY_REQUEST_TAKESHI_ENC, LHB_FAILED
    /// and ODF_RESULT_FAILED at once. A value therefore only has meaning in the context of the call
    /// that produced or takes it, and turning such a value back into a name can yield any of the
    /// matching members.
    /// </summary>
    internal enum GkConst : uint
    {
        /// <summary>
        /// Crypto results use 0 for success, and each failure is 0x80000000 plus one distinct low
        /// bit, so testing the top bit detects any failure. For example, GK_CRYPTO_INVALID_IV
        /// 0x80000020 has the top bit set plus low bit 0x20.
        /// </summary>
        GK_CRYPTO_OK = 0x00000000,
        GK_CRYPTO_FAILED = 0x80000000,
        GK_CRYPTO_ALLOC_FAILED = 0x80000001,
        GK_CRYPTO_INVALID_KEY = 0x80000002,
        GK_CRYPTO_INVALID_KEY_LENGTH = 0x80000004,
        GK_CRYPTO_INVALID_DATA_LENGTH = 0x80000008,
        GK_CRYPTO_INVALID_ENCODE = 0x80000010,
        GK_CRYPTO_INVALID_IV = 0x80000020,
        GK_CRYPTO_IV_NOT_SET = 0x80000040,
        /// <summary>
        /// The cipher kinds sit in separate high bits (0x01000000, 0x02000000, 0x40000000). Each
        /// _CBC variant is that bit OR'd with ENCODE_CAPS_IV 0x80000000, e.g. 0x40000000 |
        /// 0x80000000 = 0xC0000000 for TAKEDA_CBC.
        /// </summary>
        GK_CRYPTO_ENCODE_CAPS_IV = 0x80000000,
        GK_CRYPTO_ENCODE_TAKESHI = 0x01000000,
        GK_CRYPTO_ENCODE_TAKESHI_CBC = 0x81000000,
        GK_CRYPTO_ENCODE_CYTATRO = 0x02000000,
        GK_CRYPTO_ENCODE_CYTATRO_CBC = 0x82000000,
        GK_CRYPTO_ENCODE_TAKEDA = 0x40000000,
        GK_CRYPTO_ENCODE_TAKEDA_CBC = 0xC0000000,
        /// <summary>
        /// A low bit clear of every cipher bit above, so it can be OR'd with any of them.
        /// </summary>
        GK_CRYPTO_ENCODE_3D = 0x00000001,
        /// <summary>
        /// Key request bits: TAKESHI is ENC | DEC (0x80000000 | 0x40000000 = 0xC0000000), and ALL
        /// also ORs in CYTATRO and TAKEDA to give 0xF0000000.
        /// </summary>
        GK_CRYPTO_KEY_REQUEST_TAKESHI_ENC = 0x80000000,
        GK_CRYPTO_KEY_REQUEST_TAKESHI_DEC = 0x40000000,
        GK_CRYPTO_KEY_REQUEST_TAKESHI = 0xC0000000,
        GK_CRYPTO_KEY_REQUEST_CYTATRO = 0x20000000,
        GK_CRYPTO_KEY_REQUEST_TAKEDA = 0x10000000,
        GK_CRYPTO_KEY_REQUEST_ALL = 0xF0000000,
        /// <summary>
        /// The HAVE_ caps use the same bit positions as the matching KEY_REQUEST_ values, so ANDing
        /// a caps mask with a request mask shows which requested keys are present.
        /// </summary>
        GK_CRYPTO_KEY_CAPS_HAVE_TAKESHI_ENC = 0x80000000,
        GK_CRYPTO_KEY_CAPS_HAVE_TAKESHI_DEC = 0x40000000,
        GK_CRYPTO_KEY_CAPS_HAVE_CYTATRO = 0x20000000,
        GK_CRYPTO_KEY_CAPS_HAVE_TAKEDA = 0x10000000,
        /// <summary>
        /// Low caps bits 0x1 to 0x8 do not overlap the HAVE_ bits, so both can share one caps word.
        /// </summary>
        GK_CRYPTO_KEY_CAPS_COPY = 0x00000001,
        GK_CRYPTO_KEY_CAPS_REFERENCE = 0x00000002,
        GK_CRYPTO_KEY_CAPS_HAVE_IV = 0x00000004,
        GK_CRYPTO_KEY_CAPS_HEAP = 0x00000008,
        /// <summary>
        /// Plain 0 and 1 selectors rather than bit flags.
        /// </summary>
        TAKESHI_KEY_ENCRYPT = 0,
        TAKESHI_KEY_DECRYPT = 1,
        /// <summary>
        /// LHB results follow the same pattern: 0 for success, and 0x80000000 plus one distinct low
        /// bit per cause. These values match LHB_RESULT below.
        /// </summary>
        LHB_OK = 0x00000000,
        LHB_FAILED = 0x80000000,
        LHB_ALLOC_FAILED = 0x80000001,
        LHB_CRYPTO_FAILED = 0x80000002,
        LHB_INVALID_STREAM_HEADER = 0x80000004,
        LHB_CHECKSUM_INCORRECT = 0x80000008,
        LHB_INVALID_BUFFER_SIZE = 0x80000010,
        LHB_INVALID_STREAM_LENGTH = 0x80000020,
        LHB_INVALID_VERSION = 0x80000080,
        LHB_HEADER_CHECKSUM_INCORRECT = 0x80000040,
        /// <summary>
        /// Buffer selectors 0 to 2, with MAX = 3 as their count.
        /// </summary>
        LHB_BUFFER_DISP_TEMP = 0,
        LHB_BUFFER_DISP_DECODE = 1,
        LHB_BUFFER_DISP_ENCODE = 2,
        LHB_BUFFER_DISP_MAX = 3,
        LHB_OPTION_VALIDATE_CHECKSUM = 0x00000001,
        LHB_OPTION_DEFAULT = 0x00000001,
        /// <summary>
        /// Method bits 0x1 and 0x2 can be combined. ODF_METHOD_INT shares the value 0x00008000 with
        /// ODF_FLAG_INT.
        /// </summary>
        ODF_METHOD_ENCRYPTED = 0x00000001,
        ODF_METHOD_COMPRESSED = 0x00000002,
        ODF_METHOD_INT = 0x00008000,
        /// <summary>
        /// Each encryption-type flag equals its GK_CRYPTO_ENCODE_ counterpart bit for bit; for
        /// example, both TAKESHI_CBC values are 0x81000000.
        /// </summary>
        ODF_FLAG_ENCTYPE_TAKESHI = 0x01000000,
        ODF_FLAG_ENCTYPE_TAKESHI_CBC = 0x81000000,
        ODF_FLAG_ENCTYPE_CYTATRO = 0x02000000,
        ODF_FLAG_ENCTYPE_CYTATRO_CBC = 0x82000000,
        ODF_FLAG_ENCTYPE_TAKEDA = 0x40000000,
        ODF_FLAG_ENCTYPE_TAKEDA_CBC = 0xC0000000,
        ODF_FLAG_INT = 0x00008000,
        ODF_RESULT_OK = 0x00000000,
        ODF_RESULT_FAILED = 0x80000000,
        ODF_ERROR_ALLOC_FAILED = 0x80000001,
        ODF_ERROR_INVALID_ENCODING = 0x80000002,
        /// <summary>
        /// Failures split into an encode family (0xC0000000) and a decode family (0xA0000000), and
        /// each specific decode error is 0xA0000000 plus one low bit. For example,
        /// CHECKSUM_INCORRECT 0xA0000020 &amp; 0xA0000000 gives 0xA0000000, while ENCODE_FAILED
        /// &amp; 0xA0000000 gives only 0x80000000.
        /// </summary>
        ODF_ERROR_ENCODE_FAILED = 0xC0000000,
        ODF_ERROR_DECODE_FAILED = 0xA0000000,
        ODF_ERROR_INVALID_DATA_LENGTH = 0xA0000004,
        ODF_ERROR_INVALID_STREAM_LENGTH = 0xA0000008,
        ODF_ERROR_INVALID_HEADER_LENGTH = 0xA0000010,
        ODF_ERROR_CHECKSUM_INCORRECT = 0xA0000020,
        ODF_ERROR_VERSION_INVALID = 0xA0000040,
        ODF_ERROR_INVALID_HEADER = 0xA0000080,
        ODF_ERROR_INVALID_MAGIC = 0xA0000100,
        ODF_ERROR_INVALID_METHOD = 0xA0000200,
        ODF_ERROR_INVALID_FLAG = 0xA0000400,
        ODF_ERROR_INVALID_EXTRA_FLAG = 0xA0000800,
        ODF_ERROR_HEADER_CHECKSUM_INCORRECT = 0xA0001000,
    }

    /// <summary>
    /// Public option mask with the same values as GkConst's LHB_OPTION_ members. DEFAULT equals
    /// VALIDATE_CHECKSUM, so the default includes checksum validation and NONE leaves it out.
    /// </summary>
    [Flags]
    public enum LHB_OPTION : uint
    {
        NONE = 0x00000000,
        VALIDATE_CHECKSUM = 0x00000001,
        DEFAULT = 0x00000001,
    }

    /// <summary>
    /// Public copy of GkConst's LHB_ results with identical values, so a raw uint result can be
    /// cast straight to it. Every failure has the top bit set.
    /// </summary>
    [Flags]
    public enum LHB_RESULT : uint
    {
        OK = 0x00000000,
        FAILED = 0x80000000,
        ALLOC_FAILED = 0x80000001,
        CRYPTO_FAILED = 0x80000002,
        INVALID_STREAM_HEADER = 0x80000004,
        CHECKSUM_INCORRECT = 0x80000008,
        INVALID_BUFFER_SIZE = 0x80000010,
        INVALID_STREAM_LENGTH = 0x80000020,
        INVALID_VERSION = 0x80000080,
        HEADER_CHECKSUM_INCORRECT = 0x80000040,
    }

    /// <summary>
    /// Public copy of GkConst's ODF_RESULT_ and ODF_ERROR_ values; the decode errors keep the
    /// 0xA0000000 prefix.
    /// </summary>
    [Flags]
    public enum ODF_RESULT : uint
    {
        OK = 0x00000000,
        FAILED = 0x80000000,
        ALLOC_FAILED = 0x80000001,
        INVALID_ENCODING = 0x80000002,
        ENCODE_FAILED = 0xC0000000,
        DECODE_FAILED = 0xA0000000,
        INVALID_DATA_LENGTH = 0xA0000004,
        INVALID_STREAM_LENGTH = 0xA0000008,
        INVALID_HEADER_LENGTH = 0xA0000010,
        CHECKSUM_INCORRECT = 0xA0000020,
        VERSION_INVALID = 0xA0000040,
        INVALID_HEADER = 0xA0000080,
        INVALID_MAGIC = 0xA0000100,
        INVALID_METHOD = 0xA0000200,
        INVALID_FLAG = 0xA0000400,
        INVALID_EXTRA_FLAG = 0xA0000800,
        HEADER_CHECKSUM_INCORRECT = 0xA0001000,
    }

    // Entry point names exported by the native library.
    internal static class Symbol
    {
        public const string libgk_so = "gk";
        /// <summary>
        /// Each constant name reads as the library function name, while the string value is the
        /// exported name to look up. Only the string has to match the library's export, and all of
        /// them follow one ucm-number-$sky pattern.
        /// </summary>
        public const string gk_crypto_copy_context = "ucm04$sky";
        public const string gk_crypto_create_context = "ucm05$sky";
        public const string gk_crypto_create_reference = "ucm06$sky";
        public const string gk_crypto_decrypt = "ucm07$sky";
        public const string gk_crypto_delete = "ucm08$sky";
        public const string gk_crypto_duplicate_context = "ucm09$sky";
        public const string gk_crypto_encode_to_string = "ucm10$sky";
        public const string gk_crypto_encrypt = "ucm11$sky";
        public const string gk_crypto_erase = "ucm12$sky";
        public const string gk_crypto_expand = "ucm13$sky";
        public const string gk_crypto_get_caps = "ucm14$sky";
        public const string gk_crypto_get_iv = "ucm15$sky";
        public const string gk_crypto_get_iv_length = "ucm16$sky";
        public const string gk_crypto_has_key = "ucm17$sky";
        public const string gk_crypto_new = "ucm18$sky";
        public const string gk_crypto_random_fill = "ucm19$sky";
        public const string gk_crypto_result_to_string = "ucm20$sky";
        public const string gk_crypto_set_iv = "ucm21$sky";
        public const string gk_startup = "ucm23$sky";
        public const string gk_stream_create = "ucm24$sky";
        public const string gk_time_get_milltime = "ucm25$sky";
        public const string gk_time_get_milltime_std = "ucm26$sky";
        public const string gk_time_get_ultra_precision = "ucm27$sky";
        public const string gk_version = "ucm28$sky";
        public const string gk_w32_get_timestamp = "ucm29$sky";
        public const string cytatro_decrypt = "ucm30$sky";
        public const string cytatro_decrypt_cbc = "ucm31$sky";
        public const string cytatro_decrypt_vb = "ucm32$sky";
        public const string cytatro_encrypt = "ucm33$sky";
        public const string cytatro_encrypt_cbc = "ucm34$sky";
        public const string cytatro_encrypt_vb = "ucm35$sky";
        public const string cytatro_expand_key_inl = "ucm36$sky";
        public const string lhb_calc_decode_buffer_size = "ucm37$sky";
        public const string lhb_calc_encode_buffer_size = "ucm38$sky";
        public const string lhb_collect = "ucm39$sky";
        public const string lhb_create = "ucm40$sky";
        public const string lhb_decrypt = "ucm41$sky";
        public const string lhb_decrypt_ex = "ucm42$sky";
        public const string lhb_delete = "ucm43$sky";
        public const string lhb_encrypt = "ucm44$sky";
        public const string lhb_encrypt_ex = "ucm45$sky";
        public const string lhb_get_buffer = "ucm46$sky";
        public const string lhb_get_crypto_result = "ucm47$sky";
        public const string lhb_get_length = "ucm48$sky";
        public const string lhb_load_header = "ucm49$sky";
        public const string lhb_new = "ucm50$sky";
        public const string lhb_result_to_string = "ucm51$sky";
        public const string odf_check_header = "ucm52$sky";
        public const string odf_decode = "ucm53$sky";
        public const string odf_decrypt_inl = "ucm54$sky";
        public const string odf_delete = "ucm55$sky";
        public const string odf_encode = "ucm56$sky";
        public const string odf_encrypt_inl = "ucm57$sky";
        public const string odf_encrypt_plain = "ucm58$sky";
        public const string odf_get_checksum = "ucm59$sky";
        public const string odf_get_crypto_result = "ucm60$sky";
        public const string odf_get_data = "ucm61$sky";
        public const string odf_get_flags = "ucm62$sky";
        public const string odf_get_length = "ucm63$sky";
        public const string odf_get_stream_length = "ucm64$sky";
        public const string odf_get_version = "ucm65$sky";
        public const string odf_init_header = "ucm66$sky";
        public const string odf_int_soviet = "ucm67$sky";
        public const string odf_new = "ucm68$sky";
        public const string odf_result_to_string = "ucm69$sky";
        public const string odf_set_key = "ucm70$sky";
        public const string takeda_decrypt_cbc = "ucm71$sky";
        public const string takeda_decrypt_vb = "ucm72$sky";
        public const string takeda_encrypt_cbc = "ucm73$sky";
        public const string takeda_encrypt_vb = "ucm74$sky";
        public const string takeda_expand_key_inl = "ucm75$sky";
        public const string takeshi_crypt_ctr = "ucm76$sky";
        public const string takeshi_crypt_ecb = "ucm77$sky";
        public const string takeshi_decrypt = "ucm78$sky";
        public const string takeshi_decrypt_cbc = "ucm79$sky";
        public const string takeshi_decrypt_cfb = "ucm80$sky";
        public const string takeshi_decrypt_vb = "ucm81$sky";
        public const string takeshi_encrypt = "ucm82$sky";
        public const string takeshi_encrypt_cbc = "ucm83$sky";
        public const string takeshi_encrypt_cfb = "ucm84$sky";
        public const string takeshi_encrypt_vb = "ucm85$sky";
        public const string takeshi_expand_key_d = "ucm86$sky";
        public const string takeshi_expand_key_e = "ucm87$sky";
        public const string takeshi_free = "ucm88$sky";
        public const string takeshi_init = "ucm89$sky";
    }
}
