<?xml version="1.0" encoding="utf-8"?>
<!-- Renders the XmlSerializer form of PrintModuleConfiguration as one HTML section: total width,
     slot list, the layout image (its alternative text is the file path Word embeds), and one block
     per analog module. An empty R0, T0 or B label hides its column. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="yes"/>

  <xsl:template match="/PrintModuleConfiguration">
    <div>
      <h1><xsl:value-of select="Title"/></h1>
      <table>
        <tr><th><xsl:value-of select="TotalWdithLabel"/></th><td><xsl:value-of select="TotalWdith"/></td></tr>
      </table>
      <table>
        <xsl:for-each select="Modules/PrintModule">
          <tr><td><xsl:value-of select="SlotNo"/></td><td><xsl:value-of select="Model"/></td></tr>
        </xsl:for-each>
      </table>
      <p><img src="{ImageFile}" alt="{ImageFile}"/></p>

      <xsl:if test="AnalogIOModuleSettings/PrintAnalogIOModuleSetting">
        <h2><xsl:value-of select="AnalogIOModuleSettingsLabel"/></h2>
      </xsl:if>
      <xsl:for-each select="AnalogIOModuleSettings/PrintAnalogIOModuleSetting">
        <xsl:variable name="r0" select="string(R0Label) != ''"/>
        <xsl:variable name="t0" select="string(T0Label) != ''"/>
        <xsl:variable name="b" select="string(BLabel) != ''"/>
        <h3><xsl:value-of select="Module"/></h3>
        <table>
          <tr>
            <th><xsl:value-of select="ChannelLabel"/></th>
            <th><xsl:value-of select="FilterLabel"/></th>
            <th><xsl:value-of select="SamplingTimeLabel"/></th>
            <th><xsl:value-of select="SignalTypeLabel"/></th>
            <th><xsl:value-of select="DataFormatLabel"/></th>
            <xsl:if test="$r0"><th><xsl:value-of select="R0Label"/></th></xsl:if>
            <xsl:if test="$t0"><th><xsl:value-of select="T0Label"/></th></xsl:if>
            <xsl:if test="$b"><th><xsl:value-of select="BLabel"/></th></xsl:if>
            <th><xsl:value-of select="MinLabel"/></th>
            <th><xsl:value-of select="MaxLabel"/></th>
            <th><xsl:value-of select="DataLabel"/></th>
            <th><xsl:value-of select="StatusLabel"/></th>
          </tr>
          <xsl:for-each select="Channels/PrintChannel">
            <tr>
              <td><xsl:value-of select="Channel"/></td>
              <td><xsl:value-of select="Filter"/></td>
              <td><xsl:value-of select="SamplingTime"/></td>
              <td><xsl:value-of select="SignalType"/></td>
              <td><xsl:value-of select="DataFormat"/></td>
              <xsl:if test="$r0"><td><xsl:value-of select="R0"/></td></xsl:if>
              <xsl:if test="$t0"><td><xsl:value-of select="T0"/></td></xsl:if>
              <xsl:if test="$b"><td><xsl:value-of select="B"/></td></xsl:if>
              <td><xsl:value-of select="Min"/></td>
              <td><xsl:value-of select="Max"/></td>
              <td><xsl:value-of select="Data"/></td>
              <td><xsl:value-of select="Status"/></td>
            </tr>
          </xsl:for-each>
        </table>
      </xsl:for-each>
    </div>
  </xsl:template>
</xsl:stylesheet>
