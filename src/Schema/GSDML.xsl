<?xml version="1.0" encoding="utf-8"?>
<!--
  The HTML view of a GSDML file: the device's vendor name and info text, then its device access
  points, modules and submodules, each with its ID and the texts of its ModuleInfo Name and
  InfoText. Texts come from the ExternalTextList's Language whose xml:lang is the parameter
  Language, else from its PrimaryLanguage.
-->
<xsl:stylesheet version="1.0"
                xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:g="http://www.profibus.com/GSDML/2003/11/DeviceProfile"
                exclude-result-prefixes="g">

  <xsl:output method="html" indent="yes" encoding="utf-8" />

  <xsl:param name="Language" select="''" />

  <xsl:variable name="texts" select="/g:ISO15745Profile/g:ProfileBody/g:ApplicationProcess/g:ExternalTextList" />

  <xsl:template name="Text">
    <xsl:param name="id" />
    <xsl:variable name="localized" select="$texts/g:Language[@xml:lang = $Language]/g:Text[@TextId = $id]/@Value" />
    <xsl:choose>
      <xsl:when test="$localized">
        <xsl:value-of select="$localized" />
      </xsl:when>
      <xsl:otherwise>
        <xsl:value-of select="$texts/g:PrimaryLanguage/g:Text[@TextId = $id]/@Value" />
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <xsl:template name="Items">
    <xsl:param name="title" />
    <xsl:param name="items" />
    <h2><xsl:value-of select="$title" /></h2>
    <table border="1">
      <tr><th>ID</th><th>Name</th><th>Info</th></tr>
      <xsl:for-each select="$items">
        <tr>
          <td><xsl:value-of select="@ID" /></td>
          <td>
            <xsl:call-template name="Text">
              <xsl:with-param name="id" select="g:ModuleInfo/g:Name/@TextId" />
            </xsl:call-template>
          </td>
          <td>
            <xsl:call-template name="Text">
              <xsl:with-param name="id" select="g:ModuleInfo/g:InfoText/@TextId" />
            </xsl:call-template>
          </td>
        </tr>
      </xsl:for-each>
    </table>
  </xsl:template>

  <xsl:template match="/">
    <xsl:variable name="identity" select="g:ISO15745Profile/g:ProfileBody/g:DeviceIdentity" />
    <xsl:variable name="process" select="g:ISO15745Profile/g:ProfileBody/g:ApplicationProcess" />
    <html>
      <head>
        <title><xsl:value-of select="$identity/g:VendorName/@Value" /></title>
      </head>
      <body>
        <h1><xsl:value-of select="$identity/g:VendorName/@Value" /></h1>
        <p>
          <xsl:call-template name="Text">
            <xsl:with-param name="id" select="$identity/g:InfoText/@TextId" />
          </xsl:call-template>
        </p>
        <xsl:call-template name="Items">
          <xsl:with-param name="title" select="'Device access points'" />
          <xsl:with-param name="items" select="$process/g:DeviceAccessPointList/g:DeviceAccessPointItem" />
        </xsl:call-template>
        <xsl:call-template name="Items">
          <xsl:with-param name="title" select="'Modules'" />
          <xsl:with-param name="items" select="$process/g:ModuleList/g:ModuleItem" />
        </xsl:call-template>
        <xsl:call-template name="Items">
          <xsl:with-param name="title" select="'Submodules'" />
          <xsl:with-param name="items" select="$process//g:VirtualSubmoduleItem | $process/g:SubmoduleList/g:SubmoduleItem" />
        </xsl:call-template>
      </body>
    </html>
  </xsl:template>

</xsl:stylesheet>
